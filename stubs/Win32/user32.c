/* Stand-in for the parts of Windows' user32.dll that the project P/Invokes (RegisterWindowMessage,
 * SendMessage, PostMessage), mapped to this library by Mono's dllmap (Win32.dll.config).
 * A message name gets the same id in every process (0xC000..0xFFFF, names compared without case, as
 * Windows atoms are). A message sent or posted to HWND_BROADCAST reaches the top-level windows of the
 * other programs of this user that run with this library, on whatever X display each runs: each such
 * process listens on a datagram socket named after its pid in the folder $HOME/.user32, and its listener
 * posts what comes in to its own top-level X windows (those whose X client has its pid, as the X-Resource
 * extension tells) as the ClientMessage that Mono's X11 driver turns into a posted message
 * (_SWF_PostMessageAtom: handle, message, wParam, lParam), so their WndProc runs with it on their own
 * thread. SendMessage does not wait for it and answers 0; a message to any other window reaches none. */
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/uio.h>
#include <sys/un.h>
#include <unistd.h>

/* the few calls of libxcb used, declared here so that the build needs no X headers; the requests are laid out as
 * the X protocol lays them out (xcb fills in their first word) */
typedef struct { const char *name; int global_id; } xcb_extension_t;
typedef struct { size_t count; xcb_extension_t *ext; uint8_t opcode, isvoid; } xcb_protocol_request_t;
typedef struct { uint32_t *data; int rem, index; } xcb_screen_iterator_t;
void *xcb_connect(const char *, int *), *xcb_get_setup(void *), *xcb_wait_for_reply(void *, unsigned, void **), *xcb_poll_for_event(void *);
unsigned xcb_send_request(void *, int, struct iovec *, const xcb_protocol_request_t *);
int xcb_connection_has_error(void *), xcb_flush(void *);
xcb_screen_iterator_t xcb_setup_roots_iterator(void *);

enum { QueryTree = 15, InternAtom = 16, SendEvent = 25, ClientMessage = 33, QueryClientIds = 4 /* of X-Resource */ };

typedef struct { int msg, wParam, lParam; } Message;
static struct sockaddr_un self;
static void *x; /* the connection to this process's X display */
static uint32_t postAtom;
static xcb_extension_t resources = { "X-Resource", 0 };

int RegisterWindowMessage(const char *name)
{
    uint32_t h = 2166136261u;
    if (name == NULL || *name == 0)
        return 0;
    for (; *name; name++)
        h = (h ^ (uint32_t)toupper((unsigned char)*name)) * 16777619u;
    return 0xC000 + (int)(h % 0x4000);
}

/* Sends a request and returns its reply (to be freed), or NULL for none. */
static uint32_t *Request(xcb_extension_t *extension, uint8_t opcode, void *request, size_t size)
{
    struct iovec parts[4] = { { 0 }, { 0 }, { request, size }, { 0, -size & 3 } };
    xcb_protocol_request_t kind = { 2, extension, opcode, opcode == SendEvent };
    void *error = NULL, *reply = NULL;
    /* checked, errors come with the reply; SendEvent has none, its errors come as events */
    unsigned sequence = xcb_send_request(x, opcode != SendEvent, parts + 2, &kind);
    if (opcode != SendEvent)
        reply = xcb_wait_for_reply(x, sequence, &error);
    free(error);
    return reply;
}

/* The pid of the X client that made window w (X-Resource QueryClientIds with the PID mask), 0 if unknown. */
static uint32_t Owner(uint32_t w)
{
    uint32_t request[4] = { 0, 1, w, 2 }, *reply = Request(&resources, QueryClientIds, request, sizeof request), pid;
    pid = reply != NULL && reply[1] >= 4 ? reply[11] : 0;
    free(reply);
    return pid;
}

/* Posts m to the windows below w: with ours, w is a top-level window of this process and they are its client
 * windows (the handles Mono's forms have); else the first windows of this process on each path down, at most
 * depth levels (a window manager's frames lie between the root and them). */
static void Post(uint32_t w, int depth, const Message *m, int ours)
{
    uint32_t tree[2] = { 0, w }, *reply = Request(NULL, QueryTree, tree, sizeof tree), i;
    for (i = 0; reply != NULL && i < ((uint16_t *)reply)[8]; i++)
    {
        uint32_t child = reply[8 + i];
        if (ours)
        {
            /* to the client that made the window: a ClientMessage of format 32 */
            uint32_t event[11] = { 0, child, 0, ClientMessage | 32 << 8, child, postAtom, child, (uint32_t)m->msg, (uint32_t)m->wParam, (uint32_t)m->lParam, 0 };
            Request(NULL, SendEvent, event, sizeof event);
        }
        else if (Owner(child) == (uint32_t)getpid())
            Post(child, 0, m, 1);
        else if (depth > 1)
            Post(child, depth - 1, m, 0);
    }
    free(reply);
}

static void *Listen(void *socket)
{
    Message m;
    struct { uint8_t opcode, onlyIfExists; uint16_t length, nameLength, unused; char name[20]; } intern = { 0, 0, 0, 20, 0, "_SWF_PostMessageAtom" };
    uint32_t *atom;
    void *event;
    while (recv((int)(intptr_t)socket, &m, sizeof m, 0) == sizeof m)
    {
        if (x == NULL && (x = xcb_connect(NULL, NULL)) != NULL && (atom = Request(NULL, InternAtom, &intern, sizeof intern)) != NULL)
        {
            postAtom = atom[2];
            free(atom);
        }
        if (!xcb_connection_has_error(x))
        {
            Post(*xcb_setup_roots_iterator(xcb_get_setup(x)).data, 3, &m, 0);
            xcb_flush(x);
            while ((event = xcb_poll_for_event(x)) != NULL)
                free(event);
        }
    }
    return NULL;
}

/* On load: this process's socket, $HOME/.user32/PID (a socket left there by an ended process of that pid goes). */
__attribute__((constructor)) static void Start(void)
{
    pthread_t listener;
    int s = socket(AF_UNIX, SOCK_DGRAM, 0);
    self.sun_family = AF_UNIX;
    snprintf(self.sun_path, sizeof self.sun_path, "%s/.user32", getenv("HOME") ? getenv("HOME") : "/tmp");
    mkdir(self.sun_path, 0700);
    snprintf(self.sun_path + strlen(self.sun_path), sizeof self.sun_path - strlen(self.sun_path), "/%d", (int)getpid());
    unlink(self.sun_path);
    if (bind(s, (struct sockaddr *)&self, sizeof self) == 0)
        pthread_create(&listener, NULL, Listen, (void *)(intptr_t)s);
}

__attribute__((destructor)) static void Stop(void)
{
    unlink(self.sun_path);
}

/* Sends m to every other process's socket in the folder; the socket of a process that has ended is removed. */
static void Broadcast(int msg, int wParam, int lParam)
{
    Message m = { msg, wParam, lParam };
    struct sockaddr_un to = self;
    char *name = strrchr(to.sun_path, '/') + 1;
    struct dirent *entry;
    DIR *folder;
    int s = socket(AF_UNIX, SOCK_DGRAM, 0);
    *name = 0;
    if ((folder = opendir(to.sun_path)) != NULL)
    {
        while ((entry = readdir(folder)) != NULL)
        {
            if (entry->d_name[0] == '.' || strlen(entry->d_name) >= sizeof to.sun_path - (name - to.sun_path))
                continue;
            strcpy(name, entry->d_name);
            if (strcmp(to.sun_path, self.sun_path) != 0 && sendto(s, &m, sizeof m, MSG_DONTWAIT, (struct sockaddr *)&to, sizeof to) < 0 && errno == ECONNREFUSED)
                unlink(to.sun_path);
        }
        closedir(folder);
    }
    close(s);
}

#define HWND_BROADCAST 0xffff

intptr_t SendMessage(intptr_t hWnd, int msg, int wParam, int lParam)
{
    if (hWnd == HWND_BROADCAST)
        Broadcast(msg, wParam, lParam);
    return 0;
}

int PostMessage(intptr_t hWnd, int msg, int wParam, int lParam)
{
    if (hWnd == HWND_BROADCAST)
        Broadcast(msg, wParam, lParam);
    return 1;
}
