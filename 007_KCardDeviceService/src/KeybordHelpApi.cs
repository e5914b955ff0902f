/*
 * Exposes the Win32 keybd_event function from user32.dll so managed code can synthesize
 * keystrokes.
 */
using System.Runtime.InteropServices;

namespace K.CardDeviceService
{
    public static class KeybordHelpApi
    {
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void KeybdEvent(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
    }
}
