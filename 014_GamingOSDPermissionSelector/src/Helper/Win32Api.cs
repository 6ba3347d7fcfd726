using System;
using System.Runtime.InteropServices;

namespace GamingOSDPermissionSelector
{
    /// <summary>
    /// Finds the first copy's window, posts it a message and brings it to the front.
    /// </summary>
    class Win32Api
    {
        private const int SW_RESTORE = 9;

        [DllImport("User32.dll")] public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("User32.dll")] public static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("User32.dll")] private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("User32.dll")] private static extern bool SetForegroundWindow(IntPtr hWnd);

        public static void FocusWindow(IntPtr hwnd)
        {
            ShowWindow(hwnd, SW_RESTORE);
            SetForegroundWindow(hwnd);
        }
    }
}
