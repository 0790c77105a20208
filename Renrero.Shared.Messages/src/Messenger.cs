/*
 * Registers named window messages for sync events and broadcasts them to all top-level windows via
 * user32, so processes registering the same names can exchange them.
 */
using System;

namespace Renrero.Shared.Messages
{
    public class Messages
    {
        private Messages()
        {
            
        }

        /// <summary>
        /// Registered on first use of the class; the same string yields the same id in every
        /// process.
        /// </summary>
        public static int MSG_SYNCING = Messenger.RegisterWindowMessage("MSG_SYNCING");
        public static int MSG_BEFORESYNCING = Messenger.RegisterWindowMessage("MSG_BEFORESYNCING");
        public static int MSG_SUBSCRIBED = Messenger.RegisterWindowMessage("MSG_SUBSCRIBED");

        public const String msg_syncing = "MSG_SYNCING";
        public const String msg_beforeSyncing = "MSG_BEFORESYNCING";
        public const String Msg_subscribed = "MSG_SUBSCRIBED";

        public enum Syncing
        {
            busyCalendar = 0,
            busyContacts = 1,
            finishedCalendar = 2,
            finishedContacts = 3
        };
    }

    public class Messenger
    {
        [System.Runtime.InteropServices.DllImport("User32.Dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [System.Runtime.InteropServices.DllImport("User32.Dll")]
        public static extern int RegisterWindowMessage(String lpString);

        public static void BroadcastMessage(int msg, int wParam, int lParam)
        {
            // Handle 0xffff addresses all top-level windows.
            IntPtr HWND_BROADCAST = new IntPtr(0xffff);
            // SendMessage blocks until each receiving window has processed the message.
            SendMessage(HWND_BROADCAST, msg, wParam, lParam);
        }
    }
}
