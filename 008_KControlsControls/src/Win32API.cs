using System.Runtime.InteropServices;

namespace K.Controls.Controls
{
    /// <summary>
    /// 软键盘向焦点窗口发送按键所用的 Windows API
    /// </summary>
    public static class Win32API
    {
        [DllImport("user32.dll")]
        public static extern int GetFocus();

        /// <summary>
        /// Queues the message and returns without waiting for it to be processed.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int PostMessage(int hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// GetFocus only sees the calling thread's input queue. Attaching lets it return the
        /// focused window of another thread. A zero fAttach detaches.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int AttachThreadInput(int idAttach, int idAttachTo, int fAttach);

        [DllImport("user32.dll")]
        public static extern int GetWindowThreadProcessId(int hWnd, int lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern int GetForegroundWindow();

        [DllImport("kernel32.dll")]
        public static extern int GetCurrentThreadId();
    }
}
