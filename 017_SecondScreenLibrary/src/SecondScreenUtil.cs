/*
 * Static helpers that link Windows Forms screens to DisplayUtil device records and place windows
 * on a screen. Each move looks up the working area of the screen named devName and asks BoundsUtil
 * to split it by BoundsType into regions. It then moves a window into one region and brings that
 * window to the front. Rect here is the WPF type, built in the order left, top, width, height.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using WinFormScreen = System.Windows.Forms.Screen;
using GamingOSDLiteLibrary.Display;

namespace SecondScreenLibrary
{    
    using Rectangle = System.Windows.Rect;

    class SecondScreenUtil
    {
        private SecondScreenUtil() { }

        public static bool IsPrimary(DisplayUtil.DisplayDevice device)
        {
            return DisplayUtil.IsPrimaryDevice(device);
        }

        /// <summary>
        /// Returns the first screen whose device record is primary; primaryDev is left untouched
        /// when none is found.
        /// </summary>
        public static bool GetPrimaryDevice(ref DisplayUtil.DisplayDevice primaryDev)
        {
            foreach (System.Windows.Forms.Screen monitor in System.Windows.Forms.Screen.AllScreens)
            {
                DisplayUtil.DisplayDevice devInfo = new DisplayUtil.DisplayDevice();
                if (DisplayUtil.FindDevice(monitor.DeviceName, ref devInfo))
                {
                    if (IsPrimary(devInfo))
                    {
                        primaryDev = devInfo;
                        return true;
                    }
                }
            }
            return false;
        }

        // change windows function for display devices
        public static List<DisplayUtil.DisplayDevice> GetDevicesFromAllScreens()
        {
            // Screens that DisplayUtil.FindDevice can't resolve are skipped, so the result may
            // hold fewer entries than AllScreens.
            List<DisplayUtil.DisplayDevice> retDevices = new List<DisplayUtil.DisplayDevice>();

            foreach (WinFormScreen monitor in WinFormScreen.AllScreens)
            {
                DisplayUtil.DisplayDevice devInfo = new DisplayUtil.DisplayDevice();
                if (DisplayUtil.FindDevice(monitor.DeviceName, ref devInfo))
                {
                    retDevices.Add(devInfo);
                }

            }
            return retDevices;
        }

        /// <summary>
        /// Finds the screen by exact DeviceName and returns its working area, which leaves out
        /// taskbars and docked bars; the ref values stay unchanged when no screen matches.
        /// </summary>
        public static bool GetScreenInfo(string devname, ref int top, ref int left, ref int height, ref int width)
        {
            WinFormScreen monitor = null;
            foreach (var screen in WinFormScreen.AllScreens)
            {
                if (screen.DeviceName == devname)
                {
                    monitor = screen;
                    break;
                }
            }
            if (monitor == null)
            {
                return false;
            }
            top = monitor.WorkingArea.Top;
            left = monitor.WorkingArea.Left;
            height = monitor.WorkingArea.Height;
            width = monitor.WorkingArea.Width;
            return true;
        }

        /// <summary>
        /// Calculate the position of the window
        /// </summary>
        public static bool MoveWindows(List<WindowInfo> wndList, BoundsType type, string devName)
        {
            try
            {
                int top = 0;
                int left = 0;
                int height = 0;
                int width = 0;

                if(!GetScreenInfo(devName, ref top, ref left, ref height, ref width))
                {
                    return false;
                }
                
                // A null result makes the call fail before any window moves.
                List<Rectangle> bounds = BoundsUtil.Calculate(type, new Rectangle(left,top,width,height));
                if (bounds == null)
                {
                    return false;
                }
                for (int i = 0; i < wndList.Count; ++i)
                {                 
                    // Window IDs are one-based: ID 1 goes to bounds[0] and ID 3 to bounds[2],
                    // while IDs of 0 or less are skipped. An ID past the last region throws, which
                    // ends the loop and returns false after earlier windows have already moved.
                    int index = wndList[i].GetID() - 1;
                    if (index >= 0)
                    {
                        MoveWindowWithParent(wndList[i].Hwnd, bounds[index]);
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        public static bool MoveActionWindow(System.IntPtr wndHandle, 
                                            BoundsType type, 
                                            string devName,
                                            int winID)
        {

            try
            {
                int top = 0;
                int left = 0;
                int height = 0;
                int width = 0;

                if(!GetScreenInfo(devName, ref top, ref left, ref height, ref width))
                {
                    return false;
                }
                
                List<Rectangle> bounds = BoundsUtil.Calculate(type, new Rectangle(left, top, width, height));
                if (bounds == null)
                {
                    return false;
                }
                // winID is used as a zero-based region index as given, while MoveWindows subtracts
                // one first; an index out of range throws and returns false.
                int index = winID;
                MoveWindowWithParent(wndHandle, bounds[index]);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A zero handle is refused. Otherwise the area goes to WindowUtil.MoveWindowWithParent,
        /// and the window is then brought to the foreground so it shows on top.
        /// </summary>
        private static bool MoveWindowWithParent(System.IntPtr hWnd, Rectangle targetArea)
        {
            if (hWnd == System.IntPtr.Zero)
            {
                return false;
            }
            WindowUtil.MoveWindowWithParent(hWnd, targetArea);
            WindowUtil.SetForegroundWindowInternal(hWnd);
            return true;
        }
    }
}
