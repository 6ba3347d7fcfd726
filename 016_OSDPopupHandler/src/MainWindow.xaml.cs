/*
 * Runs a hidden window that receives custom window messages and manages one OSD popup per device
 * id. WndProc dispatches each message to show, move or close a popup, or to close every popup on a
 * device change. Each popup is tracked in popupWindowList by its id. When the user answers a
 * popup, its ack handler turns the popup type and result into an OLEDEventMessage, sends it back
 * through MsgSender, and drops the entry.
 */
using OLEDCareLibrary;
using OSDPopupHandler.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Policy;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace OSDPopupHandler
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        private HwndSource hwndSrc;
        /// <summary>
        /// Keyed by the popup id carried in wParam; at most one popup per id.
        /// </summary>
        Dictionary<int, PopupInfo> popupWindowList = new Dictionary<int, PopupInfo>();
        public MainWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Shows the popup requested on the command line. With no arguments, the defaults (-1, 0)
        /// are rejected by ShowPopupWindows.
        /// </summary>
        private void init()
        {

            try
            {
                ShowPopupWindows(OnStartPopupStatus.Count, OnStartPopupStatus.Type);

            }
            catch
            {
                LogHelper.ConsoleLog("OSDPopupHandler init fail");
            }

        }

        /// <summary>
        /// An id of -1 or an unknown id does nothing.
        /// </summary>
        private void MovePopupWindow(int count)
        {

            if (count == -1)
                return;

            if (popupWindowList.ContainsKey(count))
            {
                popupWindowList[count].PopupWindow.MoveWindow();
            }
        }

        /// <summary>
        /// Linear scan of the enum's values. For example, type 3 is accepted only if some
        /// OLEDCareEventType member has value 3.
        /// </summary>
        private bool CheckOLEDEventType(int type)
        {

            foreach (OLEDCareEventType t in Enum.GetValues(typeof(OLEDCareEventType)))
            {
                if ((uint)t == type)
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// An existing popup with the same id is closed and replaced by a new one of the new type,
        /// reusing the same PopupInfo. An unknown id adds a new entry with result 0.
        /// </summary>
        private void ShowPopupWindows(int count, int type)
        {
            LogHelper.ConsoleLog("Start ShowPopupWindows: ID:" + count.ToString() + " Type:" + type.ToString());

            // -1 is the "no popup" id, and non-positive types are never shown.
            if (count == -1 || type <= 0)
                return;
            if (CheckOLEDEventType(type) == false)
                return;

            if (popupWindowList.ContainsKey(count))
            {
                var w = popupWindowList[count].PopupWindow;
                // The old window is detached before Close so it no longer reaches
                // Popup_OnPopupWindowAck.
                w.OnPopupWindowAck -= Popup_OnPopupWindowAck;
                w.Close();
                LogHelper.ConsoleLog( "End ShowPopupWindows replace: ID:" + count.ToString() + "Current Type:"+ popupWindowList[count].Type.ToString() + " next type:" + type.ToString());
                popupWindowList[count].Type = (OLEDCareEventType)type;
                popupWindowList[count].PopupWindow = new OSDPopupWindow();
                popupWindowList[count].PopupWindow.Init(count, type);
                popupWindowList[count].PopupWindow.OnPopupWindowAck += Popup_OnPopupWindowAck;
                popupWindowList[count].PopupWindow.Show();
            }
            else
            {
                var window = new OSDPopupWindow();
                window.Init(count, type);
                window.OnPopupWindowAck += Popup_OnPopupWindowAck;
                popupWindowList.Add(count, new PopupInfo((OLEDCareEventType)type, 0, window));
                window.Show();
                LogHelper.ConsoleLog("End ShowPopupWindows Add: ID:" + count.ToString() + " Type:" + type.ToString());
            }

        }

        /// <summary>
        /// Closes every popup without sending any ack and empties the list.
        /// </summary>
        private void DeviceChange()
        {
            LogHelper.ConsoleLog("Start Device change PopupWindowListCount:" +popupWindowList.Count);
            foreach (KeyValuePair<int, PopupInfo> item in popupWindowList)
            {
                // Popup_OnPopupWindowAck removes dictionary entries, so detaching it first keeps
                // the dictionary from changing inside this foreach.
                item.Value.PopupWindow.OnPopupWindowAck -= Popup_OnPopupWindowAck;
                item.Value.PopupWindow.Close();
                
            }
            popupWindowList.Clear();
            LogHelper.ConsoleLog("End Device change PopupWindowListCount:" + popupWindowList.Count);
        }

        /// <summary>
        /// Closes a popup silently: unlike the ack path, nothing is sent back. Exceptions are
        /// swallowed.
        /// </summary>
        private void ClosePopupWindow(int id)
        {
            try
            {
                if (popupWindowList.ContainsKey(id))
                {

                    var w = popupWindowList[id].PopupWindow;
                    w.OnPopupWindowAck -= Popup_OnPopupWindowAck;
                    popupWindowList.Remove(id);
                    w.Close();
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Stores the result and maps it to a reply message. The entry is removed before sending
        /// and closing, so a later message for the same id finds nothing.
        /// </summary>
        private void Popup_OnPopupWindowAck(int count ,int result)
        {
            LogHelper.ConsoleLog("Start OnPopupWindowAck ID:" +count.ToString() +" result:" + result);
            if (popupWindowList.ContainsKey(count))
            {
                var w = popupWindowList[count].PopupWindow;
                w.OnPopupWindowAck -= Popup_OnPopupWindowAck;
                popupWindowList[count].Result = result;
                // The mapping reads both Type and the just-stored Result, so it must run after the
                // assignment.
                var type = getOLEDMsgType(popupWindowList[count]);
                popupWindowList.Remove(count);
                MsgSender.SendAckMsg(count, (int)type);
                w.Close();
            }
            Console.WriteLine(count);
            LogHelper.ConsoleLog("End OnPopupWindowAck ID:" + count.ToString() + " result:" + result);
        }

        /// <summary>
        /// Maps popup type plus result code to the reply. For example, a ShortTime result of 6
        /// gives Later, a result of 4 gives AutoHide, and a ForcedLongTime result of anything but 1
        /// gives Execute.
        /// </summary>
        private OLEDEventMessage getOLEDMsgType(PopupInfo info)
        {
            switch (info.Type)
            {
                case OLEDCareEventType.ManualShortTime_FromUI:
                    if (info.Result == 5)
                        return OLEDEventMessage.ResultMsgFormPopup_ShortTimeManualExecute;
                    return OLEDEventMessage.ResultMsgFormPopup_ShortTimeManualCancel;

                case OLEDCareEventType.ManualLongTime_FromUI:
                    if (info.Result == 5)
                        return OLEDEventMessage.ResultMsgFormPopup_LongTimeManualExecute;
                    return OLEDEventMessage.ResultMsgFormPopup_LongTimeManualCancel;

                case OLEDCareEventType.ShortTime:
                case OLEDCareEventType.LongTime:
                case OLEDCareEventType.AutoShortTimePowerButtonCancel:
                case OLEDCareEventType.AutoLongTimePowerButtonCancel:
                case OLEDCareEventType.ShortTimeWithLater:
                case OLEDCareEventType.AutoShortTimePowerButtonCancelWithLater:
                case OLEDCareEventType.PanelProtectCanelWithoutLater:
                    if (info.Result == 2 || info.Result == 3)
                        return OLEDEventMessage.ResultMsgFormPopup_Execute;
                    else if (info.Result == 1)
                        return OLEDEventMessage.ResultMsgFormPopup_Cancel;
                    else if (info.Result == 6)
                        return OLEDEventMessage.ResultMsgFormPopup_Later;
                    return OLEDEventMessage.ResultMsgFormPopup_AutoHide;

                case OLEDCareEventType.ForcedShortTime:
                case OLEDCareEventType.ForcedLongTime:
                case OLEDCareEventType.ForcedShortTimePowerButtonCancel:
                case OLEDCareEventType.ForcedLongTimePowerButtonCancel:
                    if (info.Result == 1)
                        return OLEDEventMessage.ResultMsgFormPopup_Cancel;
                    return OLEDEventMessage.ResultMsgFormPopup_Execute;

                case OLEDCareEventType.ManualShortTime_WarningMsg:
                case OLEDCareEventType.ManualLongTime_WarningMsg:
                    return OLEDEventMessage.ResultMsgFormPopup_Execute;

                default:
                    return OLEDEventMessage.None;
            }
        }

        /// <summary>
        /// The hook is added before init so messages are handled once the startup popup exists. The
        /// main window itself stays hidden.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            hwndSrc = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            hwndSrc.AddHook(new HwndSourceHook(WndProc));
            init();
            Visibility = Visibility.Hidden;

        }
        /// <summary>
        /// Always returns zero and never sets handled. Ids and types come straight from wParam and
        /// lParam.
        /// </summary>
        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case MsgSender.ShowPopupSendMsg:
                    ShowPopupWindows((int)wParam, (int)lParam);
                    break;
                case MsgSender.DeviceChangeMsg:
                    DeviceChange();
                    break;
                default:
                    break;
                case 5713:
                    LogHelper.WriteLogList();
                    break;
                case MsgSender.MovePopupWindowMsg:
                    MovePopupWindow((int)wParam);
                    break;
                case MsgSender.ClosePopupWindowMsg:
                    ClosePopupWindow((int)wParam);
                    break;

            }
            return IntPtr.Zero;
        }
        private void CloseApp()
        {
            try
            {
                if (App.mutex != null)
                {
                    App.mutex.Close();
                    App.mutex.Dispose();
                }
            }
            catch { }
           
            Application.Current.Shutdown();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            LogHelper.ExitLog("OSDPopupHandler close");
        }
    }
}
