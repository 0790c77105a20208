/* Stand-in for the parts of Windows' user32.dll that the project P/Invokes (RegisterWindowMessage,
 * SendMessage, PostMessage), mapped to this library by Mono's dllmap (Win32.dll.config).
 * It does what user32 does for a process with no receiving window: a message name gets the same id
 * in every process (0xC000..0xFFFF, names compared without case, as Windows atoms are), and a message
 * sent or posted reaches no window: SendMessage answers 0, PostMessage reports it was queued. */
#include <ctype.h>
#include <stdint.h>
#include <stddef.h>

int RegisterWindowMessage(const char *name)
{
    uint32_t h = 2166136261u;
    if (name == NULL || *name == 0)
        return 0;
    for (; *name; name++)
        h = (h ^ (uint32_t)toupper((unsigned char)*name)) * 16777619u;
    return 0xC000 + (int)(h % 0x4000);
}

intptr_t SendMessage(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    (void)hWnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}

int PostMessage(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    (void)hWnd; (void)msg; (void)wParam; (void)lParam;
    return 1;
}
