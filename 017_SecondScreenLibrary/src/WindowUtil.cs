/*
 * The visible, titled top-level windows of the desktop, less those whose titles are filtered out,
 * and moving a window into a screen region.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Rectangle = System.Windows.Rect;

namespace SecondScreenLibrary
{
    class WindowUtil
    {
        private const uint GA_ROOTOWNER = 3;
        private const int SW_RESTORE = 9;

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")] private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);
        [DllImport("user32.dll")] private static extern bool IsWindowVisible(IntPtr hWnd);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)] private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);
        [DllImport("user32.dll")] private static extern IntPtr GetAncestor(IntPtr hWnd, uint flags);
        [DllImport("user32.dll")] private static extern bool ShowWindow(IntPtr hWnd, int cmdShow);
        [DllImport("user32.dll")] private static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);
        [DllImport("user32.dll")] private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Static and shared by every caller; it is empty until SetFilter runs, so at first no
        /// visible window with a title is left out.
        /// </summary>
        private static List<string> filter = new List<string>();

        /// <summary>
        /// Titles of windows that GetWindowList leaves out.
        /// </summary>
        public static void SetFilter(List<string> titles)
        {
            // Keeps a copy, so changes the caller makes to its own list later do not change the
            // filter.
            filter = new List<string>(titles);
        }

        public static List<WindowInfo> GetWindowList()
        {
            var windows = new List<WindowInfo>();
            // EnumWindows runs the lambda once for each top-level window before it returns, so the
            // list is complete afterwards; returning true keeps the enumeration going.
            EnumWindows((hWnd, lParam) =>
            {
                if (IsWindowVisible(hWnd))
                {
                    // A title longer than 255 characters is cut to fit this buffer, and a cut
                    // title can no longer equal a filter entry.
                    var title = new StringBuilder(256);
                    GetWindowText(hWnd, title, title.Capacity);
                    // Windows with an empty title are skipped; the filter needs the whole title to
                    // match exactly, with case, so an entry "Settings" does not hide "Settings -
                    // Display".
                    if (title.Length > 0 && !filter.Contains(title.ToString()))
                        windows.Add(new WindowInfo(hWnd, title.ToString()));
                }
                return true;
            }, IntPtr.Zero);
            return windows;
        }

        /// <summary>
        /// Moves the window's top-level owner, restored from minimised or maximised, into the area.
        /// </summary>
        public static void MoveWindowWithParent(IntPtr hWnd, Rectangle area)
        {
            // GA_ROOTOWNER follows parents and owners up to the top, so a dialog moves its owning
            // window; if no ancestor is returned, the window itself is moved.
            IntPtr root = GetAncestor(hWnd, GA_ROOTOWNER);
            if (root == IntPtr.Zero)
                root = hWnd;
            // The window is restored first so it leaves the minimised or maximised state before it
            // gets the area.
            ShowWindow(root, SW_RESTORE);
            // Casting cuts off the fraction: a Dual split of an area 1365 wide gives cells 682.5
            // wide, moved as 682, so the second cell starts at 682 and the pair ends at 1364.
            MoveWindow(root, (int)area.X, (int)area.Y, (int)area.Width, (int)area.Height, true);
        }

        public static void SetForegroundWindowInternal(IntPtr hWnd)
        {
            // Nothing is returned, so a caller cannot tell whether Windows let the window come to
            // the front.
            SetForegroundWindow(hWnd);
        }
    }
}
