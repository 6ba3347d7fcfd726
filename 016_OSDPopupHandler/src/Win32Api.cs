/*
 * Thin wrapper over the user32 SetWindowPos call.
 */
using System;
using System.Runtime.InteropServices;

namespace OSDPopupHandler
{
    class Win32Api
    {
        public const int SWP_NOSIZE = 0x01;
        public const int SWP_NOMOVE = 0x02;
        private const int SWP_NOACTIVATE = 0x0010;
        public const int SWP_SHOWWINDOW = 0x40;
        public const int WS_EX_TOPMOST = 0x0008;
        public const int HWND_BOTTOM = 1;
        public const int HWND_TOP = 0;
        [DllImport("User32.dll")] public static extern int SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int Width, int Height, int flags);
        public static void MoveWindow(IntPtr hwnd, int x, int y,int width,int height)
        {
            // Flags are 0, so the window is moved, resized, shown at the top of the Z order, and
            // activated.
            SetWindowPos(hwnd, HWND_TOP, x, y, width, height,
                 0);
        }
    }
}
