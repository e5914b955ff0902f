/*
 * Win32 interop declarations for SendInput and a few window and key calls. The structs copy the
 * native input layout field by field, so their order and sizes must not change. One Input record
 * carries a mouse, keyboard or hardware event, and its type field says which.
 */
using System;
using System.Runtime.InteropServices;

namespace Km_CalculateWeightScale.Common
{
    #region 封装发送结构体

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct HARDWAREINPUT
    {
        public int uMsg;
        public short wParamL;
        public short wParamH;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct Input
    {
        public int type;
        /// <summary>
        /// The three members of InputUnion share the same bytes, so only the member that matches
        /// type is meaningful.
        /// </summary>
        public InputUnion U;
    }

    [StructLayout(LayoutKind.Explicit)]
    internal struct InputUnion
    {
        [FieldOffset(0)]
        public MOUSEINPUT mi;
        [FieldOffset(0)]
        public KEYBDINPUT ki;
        [FieldOffset(0)]
        public HARDWAREINPUT hi;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct KEYBDINPUT
    {
        public short wVk;
        public short wScan;
        public int dwFlags;
        public int time;
        /// <summary>
        /// IntPtr keeps this field pointer-sized, so the struct size matches the native layout in
        /// both 32-bit and 64-bit processes.
        /// </summary>
        public IntPtr dwExtraInfo;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal struct MOUSEINPUT
    {
        public int dx;
        public int dy;
        public int mouseData;
        public int dwFlags;
        public int time;
        public IntPtr dwExtraInfo;
    }

    [System.Security.SuppressUnmanagedCodeSecurityAttribute()]
    internal static class NativeMethods
    {
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);


        /// <summary>
        /// The return value counts the events actually inserted. cbSize is the byte size of one
        /// Input, not of the whole array.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        internal static extern uint SendInput(
            uint nInputs,
            Input[] pInputs,
            int cbSize);

        /// <summary>
        /// Milliseconds since the system started, as a 32-bit value that wraps after about 49.7
        /// days.
        /// </summary>
        [DllImport("Kernel32.dll")]
        internal static extern int GetTickCount();


        /// <summary>
        /// The high bit of the result is set while the key is down, and the low bit shows a toggle
        /// state such as Caps Lock.
        /// </summary>
        [DllImport("User32.dll")]
        internal static extern short GetKeyState(int nVirtKey);

        [DllImport("User32.dll")]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        //得到窗体句柄, 用于用键盘弹起事件
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    }

    #endregion
}
