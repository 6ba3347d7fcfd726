/*
 * Talks to a separate OSDPopupHandler process by finding its top-level window by title and posting
 * custom window messages to it. The window is looked up again on every call, so nothing is cached
 * between calls. When the window is absent, the show, move and device-change senders start the
 * handler executable instead, while the close sender does nothing. PostMessage queues the message
 * and returns without waiting for the handler to process it.
 */
using MonitorMicroKeyDetector.Helper;
using System;
using System.Windows.Forms;

namespace MonitorMicroKeyDetector.OLEDCare
{
    public class MsgSender
    {
        public static string winTitle = "OSDPopupHandler";
        // Monitor hotkey press
        public const int ShowPopupSendMsg = 5201;
        // Device connect or disconnect
        public const int DeviceChangeMsg = 5204;
        // Move PopupWindow
        public const int MovePopupWindowMsg = 5205;
        // Close PopupWindow
        public const int ClosePopupWindowMsg = 5206;

        // Invoke C++ DLL containing method
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "PostMessage")]
        private static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Posts the show-popup message. With no window, the same two values go to the new process
        /// as command-line arguments so the event still reaches it: for example, SendMsg(3, 1)
        /// launches the handler with arguments "3 1".
        /// </summary>
        public static void SendMsg(int wParam, int lParam)
        {
            IntPtr hwnd = FindWindow(null, winTitle);
            if (hwnd.Equals(IntPtr.Zero) == false)
            {
                PostMessage(hwnd, ShowPopupSendMsg, wParam, lParam);
            }
            else
            {
                // if OSDPopupHandler window is not exist, launch new OSDPopupHandler
                OSDPopupHandlerLauncher.LaunchPopupHandlerWithArgs(wParam.ToString(), lParam.ToString());

                LogHelper.ConsoleLog("ShowWindow OSDPopupHandler window Not found");
            }
        }

        public static void SendCloseWindowMsg(int wParam)
        {
            IntPtr hwnd = FindWindow(null, winTitle);
            if (hwnd.Equals(IntPtr.Zero) == false)
            {
                PostMessage(hwnd,ClosePopupWindowMsg , wParam, 0);
            }
        }

        public static void SendMoveWindowMsg(int wParam, int lParam)
        {
            IntPtr hwnd = FindWindow(null, winTitle);
            if (hwnd.Equals(IntPtr.Zero) == false)
            {
                PostMessage(hwnd, MovePopupWindowMsg, wParam, lParam);
            }
            else
            {
                // The handler is started with no arguments, so this move request itself is not
                // delivered; only the process is brought up.
                OSDPopupHandlerLauncher.LaunchPopupHandler();

                LogHelper.ConsoleLog("MoveWindow OSDPopupHandler window Not found");
            }
        }

        public static void SendDeviceChangeMsg()
        {
            IntPtr hwnd = FindWindow(null, winTitle);
            if (hwnd.Equals(IntPtr.Zero) == false)
            {
                PostMessage(hwnd, DeviceChangeMsg, 0, 0);
            }
            else
            {
                OSDPopupHandlerLauncher.LaunchPopupHandler();

                LogHelper.ConsoleLog("SendDeviceChangeMsg OSDPopupHandler window Not found");
            }
        }

        /// <summary>
        /// Returns true when the handler window exists. Otherwise it starts OSDPopupHandler.exe by
        /// bare file name with count and type as arguments and returns false, so false means a
        /// launch was attempted, not that it succeeded. Exceptions from Process.Start are not
        /// caught here.
        /// </summary>
        public static bool CheckHandlerRunning(int count, int type)
        {
            IntPtr hwnd = FindWindow(null, winTitle);
            if (hwnd.Equals(IntPtr.Zero) == true)
            {
              
                using (System.Diagnostics.Process myProcess = new System.Diagnostics.Process())
                {
                    myProcess.StartInfo.FileName = "OSDPopupHandler.exe";
                    myProcess.StartInfo.Arguments = count.ToString() + " " + type.ToString();
                    myProcess.Start();
                }

                return false;
            }
            return true;
        }
    }
}
