/*
 * Posts a popup's reply to a separate window found by its title, "SWinDetector". The message
 * number is the reply value and wParam carries the device id. The constants are the message
 * numbers MainWindow's WndProc listens for.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace OSDPopupHandler
{
    public class MsgSender
    {
        /// <summary>
        /// Popup kinds in numeric order from None = 0, so ShortTime = 1 and ManualLongTime_FromUI =
        /// 12.
        /// </summary>
        public enum PopupType
        {
            None = 0,
            ShortTime,
            LongTime,
            ForcedShortTime,
            ForcedLongTime,
            ManualShortTime_WarningMsg,
            ManualLongTime_WarningMsg,
            AutoShortTimePowerButtonCancel,
            AutoLongTimePowerButtonCancel,
            ForcedShortTimePowerButtonCancel,
            ForcedLongTimePowerButtonCancel,
            ManualShortTime_FromUI,
            ManualLongTime_FromUI,
            
        };
      
        public const int ShowPopupSendMsg = 5201;
        public const int DeviceChangeMsg = 5204;
        public const int MovePopupWindowMsg = 5205;
        public const int ClosePopupWindowMsg = 5206;

        [DllImport("User32.dll")] private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("User32.dll")] private static extern int PostMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, Int32 lParam);

        static string winTitle = "SWinDetector";
        static string appTitle = "OSDPopupHandler";

        /// <summary>
        /// PostMessage returns without waiting. If the target window is absent, the reply is only
        /// logged and dropped.
        /// </summary>
        public static void SendAckMsg(int devID, int msg)
        {

            IntPtr hWnd = FindWindow(null, winTitle);
            if (!hWnd.Equals(IntPtr.Zero))
            {
                PostMessage(hWnd, msg, devID, 0);
            }
            else
            {
                Helper.LogHelper.ConsoleLog("macrokey window Not found");
            }
        }
    }
}
