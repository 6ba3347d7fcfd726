/*
 * Thin Win32 wrappers with no state of their own: posting a command to a window found by its
 * title, checking whether a titled window exists, starting a program with failures ignored,
 * restoring and focusing a window, and reading the display scaling. Each call looks up the handles
 * it needs afresh.
 */
using System;
using System.Runtime.InteropServices;

namespace MonitorMysticLight.Helper
{
    /// <summary>
    /// Posts commands to the lighting controller's window: the message and its value as wParam.
    /// </summary>
    public class MsgSender
    {
        /// <summary>
        /// FindWindow must match this title exactly; the class name is left null, so any class
        /// matches.
        /// </summary>
        private const string ControllerWindowName = "PELRAVEL MysticLight Controller";

        [DllImport("User32.dll")] private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("User32.dll")] private static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        public static void Send(int msg, int value)
        {
            // The window is looked up on every send, so a restarted controller is found again. If
            // no such window is open, the command is dropped silently.
            IntPtr hwnd = FindWindow(null, ControllerWindowName);
            // PostMessage queues the message and returns without waiting; its result is not
            // checked.
            if (hwnd != IntPtr.Zero)
                PostMessage(hwnd, msg, value, 0);
        }

        public static bool CheckWindowExist(string windowName)
        {
            return FindWindow(null, windowName) != IntPtr.Zero;
        }
    }

    public class ProcessHelper
    {
        public static void Launch(string path)
        {
            try
            {
                // Any failure to start, such as a missing file, is swallowed, so the caller gets
                // no sign of it.
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception)
            {
            }
        }
    }

    public class Win32Api
    {
        private const int SW_RESTORE = 9;

        [DllImport("User32.dll")] private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("User32.dll")] private static extern bool SetForegroundWindow(IntPtr hWnd);

        public static void FocusWindow(IntPtr hwnd)
        {
            // SW_RESTORE brings a minimised window back before it is made the foreground window.
            ShowWindow(hwnd, SW_RESTORE);
            SetForegroundWindow(hwnd);
        }
    }

    public class NativeMethod
    {
        private const int VERTRES = 10;
        private const int DESKTOPVERTRES = 117;

        [DllImport("user32.dll")] private static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll")] private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("gdi32.dll")] private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// The display scaling: physical screen height over logical height (1.5 at 150 %).
        /// </summary>
        public static float getScalingFactor()
        {
            IntPtr desktop = GetDC(IntPtr.Zero);
            try
            {
                int logical = GetDeviceCaps(desktop, VERTRES);
                // For example, 1080 logical lines and 1620 physical lines give 1.5. A logical
                // height of zero returns 1 rather than dividing by zero.
                return logical == 0 ? 1 : (float)GetDeviceCaps(desktop, DESKTOPVERTRES) / logical;
            }
            finally
            {
                // Runs even if GetDeviceCaps throws, so the screen DC is always given back.
                ReleaseDC(IntPtr.Zero, desktop);
            }
        }
    }
}
