/*
 * Keeps the lighting window in step with the stored settings and the controller process. On start
 * it launches the controller when its window is missing, loads the per-LED colours from
 * LEDStateSetting into the view model, and shows either the static colour panel or an effect
 * animation for the stored mode. User actions (mode buttons, colour menus and popups, monitor
 * arrows, Default) first write to LEDStateSetting and then send a command through MsgSender.
 * Notifications come back through the WndProc hook and only update the UI. The mode Checked
 * handlers are detached around every programmatic radio change, so redrawing never sends a command
 * back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;
using MonitorMysticLight.Helper;
using MonitorMysticLight.MultiLanguage;
using MonitorMysticLight.Properties;
using MonitorMysticLight.StaticPanels;
using MysticLightLibrary;
using Command = MysticLightLibrary.Command;
using WinForms = System.Windows.Forms;

namespace MonitorMysticLight
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The setter also resets the arrow buttons as if the first monitor were selected. With
        /// more than one monitor only Next is enabled and the label is shown; with zero or one
        /// monitor both arrows are off and the label is hidden, which keeps its layout space.
        /// UpdateMonitorSwitch has to run after this setter to show a later index, which is why
        /// InitUI assigns the count before calling it.
        /// </summary>
        public int MonitorCount
        {
            get { return this._monitorcount; }
            set
            {
                _monitorcount = value;


                if (_monitorcount > 1)
                {
                    LbMonitorCount.Visibility = Visibility.Visible;

                    BtnNextMonitor.IsEnabled = true;
                    BtnPreviousMonitor.IsEnabled = false;
                }
                else
                {
                    LbMonitorCount.Visibility = Visibility.Hidden;
                    BtnNextMonitor.IsEnabled = false;
                    BtnPreviousMonitor.IsEnabled = false;
                }

                RaisePropertyChanged("MonitorCount");
            }
        }

        /// <summary>
        /// One-based number of the selected monitor as shown in the label; UpdateMonitorSwitch
        /// derives it from the zero-based index, so index 0 becomes 1.
        /// </summary>
        public int NumberOfMonitor
        {
            get { return this._numberofmonitor; }
            set
            {
                _numberofmonitor = value;
                RaisePropertyChanged("NumberOfMonitor");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name on this window (the DataContext is the view
        /// model, not the window); with no handler attached it does nothing.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// WM_WTSSESSION_CHANGE is the Windows session-change message. The other message IDs,
        /// notification codes and the two command IDs are shared with the controller and must match
        /// its values exactly. For UTIL_MSG_DISPATCHER_TO_UPPER_APPLICATION the notification code
        /// arrives in wParam and its value in lParam.
        /// </summary>
        private const int WM_WTSSESSION_CHANGE = 0x02B1;
        private const int UTIL_MSG_DISPATCHER_TO_UPPER_APPLICATION = 4757;
        private const int STOP_FROM_UTIL = 4752;
        private const int MONITOR_NOTIFY_MSG_MONITOR_INFO = 2;
        private const int MONITOR_NOTIFY_MSG_MONITOR_SWITCH_END = 3;
        private const int MONITOR_NOTIFY_MSG_CONTROL_NOTIFY = 256;
        private const int MONITOR_NOTIFY_MSG_FORMAT_UPDATE_MIC_SETTING = 34;
        private const int MonitorCmdSwitch = 5013;
        private const int MonitorCmdControl = 1195;
        /// <summary>
        /// Window title that Init searches for to decide whether the controller executable has to
        /// be started.
        /// </summary>
        private const string ControllerWindowName = "PELRAVEL MysticLight Controller";

        /// <summary>
        /// Tag string of the LED being edited, such as "3". It is the key into
        /// LEDStateSetting.LEDNumList when a colour is saved or reverted, so it must match a key
        /// there. It stays empty until InitUI reads the stored LED number.
        /// </summary>
        private string Ledselcetion = "";
        private WindowViewModel viewmodel = new WindowViewModel();
        private HwndSource hwndSrc;
        /// <summary>
        /// Copied into viewmodel.IsColorMenuClosed every time it changes, so the view model knows
        /// whether a per-LED colour menu is open.
        /// </summary>
        private bool IsColorMenuClosed = true;
        private WinForms.NotifyIcon notifyIcon;

        /// <summary>
        /// Design size for a 1920-wide screen; MonitorResolutionChange_ResizeUI recomputes both
        /// values from the current primary screen width.
        /// </summary>
        private double mainwindowHeight = 615;
        private double mainwindowWidth = 1180;
        private ColorPickerControl ColorPickerCtrl;
        /// <summary>
        /// Primary screen width used by the last resize. SystemEvents_UserPreferenceChanged
        /// compares against it to skip resizing when the width has not changed.
        /// </summary>
        private double cSystemWidth;
        private int _monitorcount;
        private int _numberofmonitor;

        /// <summary>
        /// InitializeComponent must come first because Init walks the named panels it creates. The
        /// DataContext is set before Init so that InitUI fills the bound view model. The resize
        /// runs last, so every static panel that exists receives the scaling factor.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            DataContext = viewmodel;
            Init();
            MonitorResolutionChange_ResizeUI();
        }

        #region Window Method
        /// <summary>
        /// Hook message to get MonitorUtility Message
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // The hook needs the native handle, which exists only from SourceInitialized on. From
            // then on every message posted to this window, including the controller's
            // notifications, passes through WndProc.
            hwndSrc = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            hwndSrc.AddHook(WndProc);
        }

        /// <summary>
        /// Remove callback message while closed
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                // Teardown reverses Init: it detaches the panel handlers, removes the hook, and
                // hides the tray icon before disposing it. Every UserControl child is cast to
                // IStaticPanel here as well. Any exception raised during this teardown is
                // swallowed.
                foreach (IStaticPanel item in StaticPanel.Children.OfType<UserControl>())
                {
                    item.OnLogoLightSwitch -= NXGLogoLightSwitch_Click;
                    item.OnPopupClosed -= Staticpanel_OnPopupClosed;
                }

                if (hwndSrc != null)
                    hwndSrc.RemoveHook(WndProc);

                if (notifyIcon != null)
                {
                    notifyIcon.Visible = false;
                    notifyIcon.Dispose();
                }
            }
            catch
            {
            }
        }
        #endregion

        #region UI Event

        /// <summary>
        /// Mouse drab and drop for Main Window
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Both kinds of picker are closed before DragMove, because a WPF popup stays at
                // its screen position while its window moves. DragMove throws
                // InvalidOperationException when the left button is no longer down; that exception
                // and any other one are ignored.
                ColorPickerCtrl.CloseColorPicker();
                CloseOpeningColorPicker();
                DragMove();
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Close color picker control when main window location changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            // Catches every move, including moves that DragMove did not start, and closes both
            // picker kinds so no picker is left detached from its LED.
            ColorPickerCtrl.CloseColorPicker();
            CloseOpeningColorPicker();
        }

        /// <summary>
        /// Minimize main window exec
        /// </summary>
        private void BtnWindowMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Close main window exec
        /// </summary>
        private void BtnWindowClose_Click(object sender, RoutedEventArgs e)
        {
            // Close only hides the window; the process, the message hook and the tray icon stay
            // alive. ShowInForeground brings the window back, and only the tray Exit item ends the
            // application.
            this.Visibility = Visibility.Hidden;
        }

        private void BtnNextMonitor_Click(object sender, RoutedEventArgs e)
        {
            // The panel stays disabled until the controller answers with
            // MONITOR_NOTIFY_MSG_MONITOR_SWITCH_END, whose branch in WndProc enables it again. If
            // no answer arrives, the panel stays disabled. Next sends 1 and Previous sends 0 as
            // the switch argument.
            MainPanel.IsEnabled = false;

            ColorPickerCtrl.CloseColorPicker();
            CloseOpeningColorPicker();
            MsgSender.Send(MonitorCmdSwitch, 1);
        }

        private void BtnPreviousMonitor_Click(object sender, RoutedEventArgs e)
        {
            MainPanel.IsEnabled = false;

            ColorPickerCtrl.CloseColorPicker();
            CloseOpeningColorPicker();
            MsgSender.Send(MonitorCmdSwitch, 0);
        }

        /// <summary>
        /// Led number selection event. Led selection order is upper block to lower block 
        /// </summary>
        private void Select_led(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;


            // The sender must be a RadioButton whose Tag holds a one-based LED number. Tag "3"
            // gives ledselect 3 and list index 2; a non-numeric Tag makes Convert.ToInt32 throw.
            int ledselect = Convert.ToInt32(rb.Tag);


            // In select-all mode the click only refreshes SelectedColor, and only when the same
            // LED is clicked again. Ledselcetion, the gradient highlight and the stored LED number
            // stay unchanged, so a later single-LED revert still targets the earlier LED.
            if (viewmodel.ColorSelectAll)
            {
                if (Ledselcetion == rb.Tag.ToString() && viewmodel.LedNumColor.Count > 0)
                {
                    viewmodel.SelectedColor = viewmodel.LedNumColor[(ledselect - 1)];
                }
                return;
            }

            // Outside select-all mode the gradient highlight moves first. The StaticColorModel
            // whose Lednumber string equals the Tag then becomes SelectedColor and Ledselcetion.
            // If no item matches, both keep their old values and the old number is stored again.
            viewmodel.SetSelectGradientColor(ledselect);

            foreach (StaticColorModel item in viewmodel.LedNumColor)
            {
                if (item.Lednumber == rb.Tag.ToString())
                {
                    viewmodel.SelectedColor = item;
                    Ledselcetion = item.Lednumber;
                }
            }

            // Persists the selection, so InitUI can restore Ledselcetion through GetLedNum after a
            // session change.
            LEDStateSetting.SetLedNumber(Ledselcetion);
        }

        /// <summary>
        /// Color dialog control event. Applies the picked color to the selected LED, or to all LEDs while colorSelectAll is checked
        /// </summary>
        private void PickerChangeColor(object sender, EventArgs e)
        {
            // Live colour changes are ignored until some LED has been selected.
            if (viewmodel.SelectedColor == null)
                return;


            // The sender is the picked Color itself, boxed, not a control. ContextMenu_Closed
            // relies on this when it reverts by calling this method directly with a stored colour.
            Color pickColor = (Color)sender;

            // The brush is built from the colour's #AARRGGBB text, so the alpha value is kept.
            var brush = (SolidColorBrush)new BrushConverter().ConvertFromString(pickColor.ToString());



            // In select-all mode every LED and every gradient segment gets the same colour, so
            // each segment turns into a flat fill with start equal to stop. Nothing is saved here;
            // saving happens only when the menu or popup closes with ApplySetting set.
            if (viewmodel.ColorSelectAll)
            {
                foreach (var item in viewmodel.LedNumColor)
                {
                    item.Ledcolor = brush;
                }

                foreach (var item in viewmodel.LedGradientNumColor)
                {
                    item.StartColor = pickColor;
                    item.StopColor = pickColor;
                }


                return;
            }

            // Single-LED path: only the selected LED's brush changes, and
            // ChangeSelectGradientColor updates the view model's gradients for that selection. The
            // change is a preview until the menu closes.
            viewmodel.SelectedColor.Ledcolor = brush;

            viewmodel.ChangeSelectGradientColor(pickColor);
        }
        #endregion

        #region LED Mode Checked Event
        /// <summary>
        /// Each mode handler maps its button to one LEDMsg.CmdMode and leaves the rest to
        /// SwitchMode. AddLedModeCheckedEvent attaches these handlers in code, and
        /// RemoveLedModeCheckedEvent detaches them while the UI is set programmatically.
        /// </summary>
        private void RbtnMeteor_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Meteor);
        }

        private void RbtnWaterDrop_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Water_Drop);
        }

        private void RbtnStatc_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Static);
        }

        private void RbtnRandom_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Random);
        }

        private void RbtnRainbow_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Rainbow);
        }

        private void RbtnMarquee_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Marquee);
        }

        private void RbtnLightning_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Lighting);
        }

        private void RbtnFlashing_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Flashing);
        }

        private void RbtnDisable_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Disable);
        }

        private void RbtnBreathing_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Breathing);
        }

        private void RbtnAudio_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.Audio);

        }

        /// <summary>
        /// The Synchronize button maps to CmdMode.ScreenExtractorColor (the LEDs follow the screen's
        /// colours), and UpdateUI maps it back to the same button and its animation.
        /// </summary>
        private void RbtnSynchronize_Checked(object sender, RoutedEventArgs e)
        {
            SwitchMode(LEDMsg.CmdMode.ScreenExtractorColor);
        }
        #endregion

        #region Color Picker UI
        /// <summary>
        /// Color picker control
        /// Clears ColorSelectAll and opens the color picker menu for the clicked LED
        /// </summary>
        private void LED_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking an LED always leaves select-all mode and checks that LED. It then opens the
            // LED's own ContextMenu, which holds a ColorPicker inside a Border.
            RadioButton led = sender as RadioButton;
            if (viewmodel.ColorSelectAll)
            {
                viewmodel.ColorSelectAll = false;
            }

            if (led.IsChecked == false)
            {
                led.IsChecked = true;
            }
            // Closed is subscribed on every click, and ContextMenu_Closed removes that
            // subscription again, so each opening gets exactly one close callback.
            led.ContextMenu.Closed += new RoutedEventHandler(ContextMenu_Closed);
            led.ContextMenu.PlacementTarget = led;

            // Menu offsets depend on the layout version. V1 opens directly below the LED. V2
            // shifts left by 215 for the select-all button and by 245 for a single LED. V3
            // shifts left by 265 and opens above. Any other version keeps the placement the menu
            // already had.
            switch (viewmodel.CurrentDeviceVer)
            {
                case Command.NuvotonVer.V1:
                    led.ContextMenu.HorizontalOffset = 0;
                    led.ContextMenu.Placement = PlacementMode.Bottom;
                    break;
                case Command.NuvotonVer.V2:
                    if (led.Name== "RbColorSelectAll")
                    {
                        led.ContextMenu.HorizontalOffset = -215;
                        led.ContextMenu.Placement = PlacementMode.Bottom;
                    }
                    else
                    {
                        led.ContextMenu.HorizontalOffset = -245;
                        led.ContextMenu.Placement = PlacementMode.Bottom;
                    }
                   
                    break;
                case Command.NuvotonVer.V3:
                    led.ContextMenu.HorizontalOffset = -265;
                    led.ContextMenu.Placement = PlacementMode.Top;
                    break;
                default:
                    break;
            }

            ContextMenuService.SetPlacement(led, PlacementMode.Bottom);

            

            // The open state is recorded in both the field and the view model while the menu is
            // showing.
            led.ContextMenu.IsOpen = true;
            IsColorMenuClosed = false;
            this.viewmodel.IsColorMenuClosed = this.IsColorMenuClosed;

            // The menu must contain exactly one Border whose Child is a ColorPicker; Single throws
            // otherwise. The picker starts from the selected LED's current colour, parsed back
            // from the brush's #AARRGGBB text.
            var picker = (ColorPicker)led.ContextMenu.Items.OfType<Border>().Single().Child;
            if (viewmodel.SelectedColor != null)
            {
                picker.CustomColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(viewmodel.SelectedColor.Ledcolor.ToString());
            }
            
            picker.Reposition();

            // PickerChangeColor is attached for each opening and detached in ContextMenu_Closed,
            // so picker changes reach the LEDs only while this menu is open.
            picker.OnChangeColor += PickerChangeColor;
        }

        /// <summary>
        /// Ends a colour-menu edit. If ApplySetting is set it saves the colours and notifies the
        /// controller; otherwise it reverts the preview.
        /// </summary>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            (sender as ContextMenu).Closed -= new RoutedEventHandler(ContextMenu_Closed);

            var item = sender as ContextMenu;
            var picker = (ColorPicker)item.Items.OfType<Border>().Single().Child;

            IsColorMenuClosed = true;
            this.viewmodel.IsColorMenuClosed = this.IsColorMenuClosed;
            picker.OnChangeColor -= PickerChangeColor;

            // Apply path: in select-all mode every LED's brush text is written to LEDNumList,
            // otherwise only the entry for Ledselcetion. The list is then saved under the device
            // version name, for example "V2".
            if (picker.ApplySetting)
            {
                if (viewmodel.ColorSelectAll)
                {
                    foreach (StaticColorModel item2 in viewmodel.LedNumColor)
                    {
                        LEDStateSetting.LEDNumList[item2.Lednumber.ToString()] = item2.Ledcolor.ToString();
                    }

                    LEDStateSetting.SaveLEDNumList(viewmodel.CurrentDeviceVer.ToString());
                }
                else
                {
                    LEDStateSetting.LEDNumList[Ledselcetion] = viewmodel.SelectedColor.Ledcolor.ToString();
                    LEDStateSetting.SaveLEDNumList(viewmodel.CurrentDeviceVer.ToString());
                }

                // After saving, the controller receives the current mode number as the control
                // argument. Staticpanel_OnPopupClosed and BtnLoadDefaultColor_Click follow the
                // same pattern.
                MsgSender.Send(MonitorCmdControl, LEDStateSetting.GetMode());

                // Cleared so the next opening starts out as not applied.
                picker.ApplySetting = false;
            }
            else
            {
                // Cancel path for a single LED: the saved colour for Ledselcetion is passed back
                // through PickerChangeColor, which undoes the preview on that LED and its
                // gradients. In select-all mode nothing is reverted here.
                if (viewmodel.ColorSelectAll == false)
                    PickerChangeColor((Color)System.Windows.Media.ColorConverter.ConvertFromString(LEDStateSetting.LEDNumList[Ledselcetion]), null);
            }


        }

        /// <summary>
        /// Close handler for the static panels' own popup picker, where the sender is the
        /// ColorPicker. On apply, every LED is saved regardless of select-all. Otherwise
        /// LoadLedNumber reloads all colours and gradients from LEDStateSetting, which discards the
        /// preview.
        /// </summary>
        private void Staticpanel_OnPopupClosed(object sender, RoutedEventArgs e)
        {
            var item = sender as ColorPicker;

            if (item.ApplySetting)
            {              


                foreach (StaticColorModel item2 in viewmodel.LedNumColor)
                {
                    LEDStateSetting.LEDNumList[item2.Lednumber.ToString()] = item2.Ledcolor.ToString();
                }

                LEDStateSetting.SaveLEDNumList(viewmodel.CurrentDeviceVer.ToString());
                MsgSender.Send(MonitorCmdControl, LEDStateSetting.GetMode());
                item.ApplySetting = false;
            }
            else
            {
             

                LoadLedNumber();
            }
        }
        #endregion

        #region NotifyIcon

        /// <summary>
        /// Click notify icon (except right button) to show up main window. If no one click then keep working in background
        /// </summary>
        private void notifyIcon_MouseClick(object sender, WinForms.MouseEventArgs e)
        {
            // A right click is left to the tray context menu; any other button brings the window
            // back.
            if (e.Button==System.Windows.Forms.MouseButtons.Right)
            {
                return;
            }
            ShowInForeground();
        }

        private void mnOpen_Click(object sender, EventArgs e)
        {
            ShowInForeground();
        }

        private void mnExit_Click(object sender, EventArgs e)
        {
            // Exit goes through Dispose, which shuts down the whole WPF application instead of
            // only hiding the window.
            Dispose();
        }
        #endregion

        #region NXG LED Logo Light

        /// <summary>
        /// NXG dragon shield light logo turn on/off event.
        /// </summary>
        private void NXGLogoLightSwitch_Click(object sender, RoutedEventArgs e)
        {
            // Stores the toggle state of the logo light, then sends the control command with 100
            // as its argument instead of a mode number.
            LEDStateSetting.SetDragonShieldLightEnable((sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked.Value);
            MsgSender.Send(MonitorCmdControl, 100);
        }
        #endregion

        #region Window Message
        /// <summary>
        /// Callback message
        /// MysticLight Dispatcher notify message to MonitorMysticLight.The message type is UTIL_MSG_DISPATCHER_TO_UPPER_APPLICATION
        /// </summary>
        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {

            // Every message sent to the window passes through here. The handled flag is never set
            // and IntPtr.Zero is always returned, so WPF still processes each message normally.
            switch (msg)
            {
                // On a session change the UI is rebuilt from LEDStateSetting; any exception from
                // that rebuild is ignored.
                case WM_WTSSESSION_CHANGE:
                    {
                        try
                        {
                            RemoveLedModeCheckedEvent();
                            InitUI();
                        }
                        catch
                        {
                        }
                        AddLedModeCheckedEvent();
                    }
                    break;
                case UTIL_MSG_DISPATCHER_TO_UPPER_APPLICATION:
                    {
                        int notifymsg = wParam.ToInt32();
                        int notifyvalue = lParam.ToInt32();


                        switch (notifymsg)
                        {
                            // lParam carries the monitor count, and the panel is enabled only when
                            // it is positive. The device version and mode are reloaded before
                            // MonitorCount is set, and the label is reset to the first monitor,
                            // which matches the arrow state chosen by the MonitorCount setter.
                            case MONITOR_NOTIFY_MSG_MONITOR_INFO:
                                {                                   
                                    if (notifyvalue > 0)
                                    {
                                        MainPanel.IsEnabled = true;
                                    }
                                    else
                                    {
                                        MainPanel.IsEnabled = false;
                                    }

                                    UpdateDeviceVerState();
                                   

                                    LEDMsg.CmdMode mode = (LEDMsg.CmdMode)LEDStateSetting.GetMode();
                                    RemoteSwitchMode(mode);
                                   
                                    MonitorCount = notifyvalue;
                                    
                                    LbMonitorCount.Content = LanguageProvider.FindString(LanguageProvider.ResourceType.Monitor) + "-1";
                                }break;
                            // Codes 0 and 1 disable the panel and close any open picker; code 7
                            // only disables it. The panel comes back on with MONITOR_INFO carrying
                            // a positive count, or with SWITCH_END.
                            case 0:
                            case 1:
                                {
                                    MainPanel.IsEnabled = false;
                                    ColorPickerCtrl.CloseColorPicker();
                                    CloseOpeningColorPicker();
                                    break;
                                }
                            case 7:
                                {
                                    MainPanel.IsEnabled = false;
                                    break;
                                }
                            // lParam is the zero-based index of the new monitor.
                            // UpdateMonitorSwitch loads that monitor's version and mode before the
                            // panel is enabled again.
                            case MONITOR_NOTIFY_MSG_MONITOR_SWITCH_END:
                                {
                                    RemoveLedModeCheckedEvent();
                                    UpdateMonitorSwitch(notifyvalue);
                                    AddLedModeCheckedEvent();
                                    MainPanel.IsEnabled = true;

                                    break;
                                }
                            // lParam is applied as a mode through RemoteSwitchMode, so nothing is
                            // sent back. The value 34 first triggers RemoteUpdateColorSet.
                            case MONITOR_NOTIFY_MSG_CONTROL_NOTIFY:
                                {
                                    if (notifyvalue== MONITOR_NOTIFY_MSG_FORMAT_UPDATE_MIC_SETTING)
                                    {
                                        RemoteUpdateColorSet();
                                    }

                                    RemoteSwitchMode((LEDMsg.CmdMode)notifyvalue);
                                }break;
                            default:
                                break;
                        }
                    }
                    break;
                // The controller's stop message brings this window to the front.
                case STOP_FROM_UTIL:
                    {
                        ShowInForeground();
                        break;
                    }
                default:
                    break;
            }
            return IntPtr.Zero;
        }
        #endregion

        #region Init function
        /// <summary>
        /// Initial layout
        /// Launch the controller if it is not running and load LED settings
        /// </summary>
        private void Init()
        {
            // When no window has the controller title, the controller executable in the
            // application folder is started, and the panel stays disabled until the controller's
            // MONITOR_INFO notification arrives.
            if (MsgSender.CheckWindowExist(ControllerWindowName) == false)
            {
                ProcessHelper.Launch(AppDomain.CurrentDomain.BaseDirectory + "\\MysticLightController.exe");

                MainPanel.IsEnabled = false;
            }

            // Display setting changes always resize the window; preference changes resize it only
            // when the primary width differs.
            SystemEvents.DisplaySettingsChanged += new EventHandler(this.SystemEvents_DisplaySettingsChanged);
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(this.SystemEvents_UserPreferenceChanged);
            
            // Every UserControl inside StaticPanel is cast to IStaticPanel, so all children of
            // that grid must implement it or the cast throws.
            foreach (IStaticPanel staticpanel in StaticPanel.Children.OfType<UserControl>())
            {
                staticpanel.OnLogoLightSwitch += NXGLogoLightSwitch_Click;
                staticpanel.OnPopupClosed += Staticpanel_OnPopupClosed;
            }

            // Must be assigned before InitUI: InitUI calls UpdateUI, and UpdateUI calls
            // ColorPickerCtrl.CloseColorPicker.
            ColorPickerCtrl = ColorPickerControl.GetInstance();


            InitUI();

            // The mode handlers are attached only after InitUI has checked the initial button, so
            // the startup mode is not sent to the controller as if the user had picked it.
            AddLedModeCheckedEvent();


            InitialTray();
        }

        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            try
            {
                // UserPreferenceChanged is raised for many kinds of settings. The width check
                // limits resizing to real changes of the primary screen width, and any exception
                // is ignored.
                if (cSystemWidth != SystemParameters.PrimaryScreenWidth)
                {
                    MonitorResolutionChange_ResizeUI();
                }
            }
            catch
            {
              
            }
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            MonitorResolutionChange_ResizeUI();
        }

        /// <summary>
        /// Initial all LEDSetting data from LEDStateSetting
        /// </summary>
        private void InitUI()
        {

            // Rebuilds monitor, device and mode state from LEDStateSetting. A stored index above 0
            // goes through UpdateMonitorSwitch, which also loads the version and mode; index 0
            // only sets the label and the version. Exceptions in this monitor part are swallowed,
            // but the stored mode is always applied afterwards.
            Ledselcetion = LEDStateSetting.GetLedNum().ToString();

            try
            {
                int selectedMonitorIdx = Convert.ToInt32(LEDStateSetting.GetCurrentDeviceIndex());
                MonitorCount = Convert.ToInt32(LEDStateSetting.GetDeviceCount());

                if (selectedMonitorIdx > 0)
                {
                    UpdateMonitorSwitch(selectedMonitorIdx);
                }
                else
                {
                    LbMonitorCount.Content = LanguageProvider.FindString(LanguageProvider.ResourceType.Monitor) + "-1";

                    UpdateDeviceVerState();
                }

                if (MonitorCount < 1)
                {
                    MainPanel.IsEnabled = false;
                }
            }
            catch
            {

            }

            LEDMsg.CmdMode mode = (LEDMsg.CmdMode)LEDStateSetting.GetMode();

            UpdateUI(mode);

        }

        /// <summary>
        /// Runs only once; the null check keeps repeated calls from adding a second tray icon. Menu
        /// captions are read from LanguageProvider when the icon is created, and a balloon with the
        /// window title appears once at startup.
        /// </summary>
        private void InitialTray()
        {
            if (notifyIcon == null)
            {
                notifyIcon = new WinForms.NotifyIcon();


                notifyIcon.Text = "Monitor MysticLight";
                notifyIcon.Icon = Properties.Resources.mystic_light;



                notifyIcon.BalloonTipText = "Monitor MysticLight";

                notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseClick);


                notifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu(InitMenuItems());
                notifyIcon.Visible = true;

                notifyIcon.ShowBalloonTip(500);
            }
        }

        /// <summary>
        /// Set main window to top and activated while clicking notify icon
        /// </summary>
        private void ShowInForeground()
        {
            // Restores the window in three steps: show it if the close button hid it, leave the
            // minimized state, then focus it through Win32Api. Any exception is ignored.
            try
            {
                if (!IsVisible)
                {
                    Show();
                }

                if (WindowState == WindowState.Minimized)
                {
                    WindowState = WindowState.Normal;
                }

                Win32Api.FocusWindow(new WindowInteropHelper(this).Handle);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Context menu item for notify icon
        /// </summary>
        private WinForms.MenuItem[] InitMenuItems()
        {
            // The "-" caption makes the middle item a separator in the Windows Forms menu.
            WinForms.MenuItem miOpen = new WinForms.MenuItem(LanguageProvider.FindString(LanguageProvider.ResourceType.Open));
            miOpen.Click += new EventHandler(mnOpen_Click);

            WinForms.MenuItem miSp = new WinForms.MenuItem("-");

            WinForms.MenuItem miExit = new WinForms.MenuItem(LanguageProvider.FindString(LanguageProvider.ResourceType.Exit));
            miExit.Click += new EventHandler(mnExit_Click);

            return new WinForms.MenuItem[] { miOpen, miSp, miExit };
        }

        /// <summary>
        /// Close main window
        /// </summary>
        private void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The argument is ignored; the call always shuts down the WPF application.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            System.Windows.Application.Current.Shutdown();
        }
        #endregion

        #region Method
        /// <summary>
        /// Load LED Setting from LEDStateSetting
        /// </summary>
        private void LoadLedNumber()
        {
            // Aligns the view model's LED colours and gradient segments with
            // LEDStateSetting.LEDNumList, whose keys are one-based LED numbers as strings. If
            // LedNumColor already has items they are updated in place; otherwise the items are
            // built. A caller that changes the device must therefore clear both lists first, as
            // UpdateDeviceVerState does.
            LEDStateSetting.SyncLEDNumberListData();

            if (viewmodel.LedNumColor.Count > 0)
            {
                // Exactly one static panel must report a MysticVer equal to CurrentDeviceVer;
                // Single throws otherwise.
                var dir = StaticPanel.Children.Cast<IStaticPanel>().Single(s => s.MysticVer == viewmodel.CurrentDeviceVer).ColorDirection;

                foreach (var item in LEDStateSetting.LEDNumList)
                {
                    // Update path: key "3" gives number 2. LED index 2 takes the stored colour,
                    // and segment index 1 runs from LED index 1 to LED index 2. The start colour
                    // is already current only if LEDNumList yields its keys in ascending order.
                    int number = Convert.ToInt32(item.Key) - 1;

                    viewmodel.LedNumColor[number].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(item.Value);

                    // LED 1 has no predecessor, so it has no incoming segment.
                    if ((number + 1) > 1)
                    {
                        if (dir== GradientColorDirection.Circle)
                        {


                            Color startColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(viewmodel.LedNumColor[(number + 1) - 2].Ledcolor.ToString());

                            Color stopColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(viewmodel.LedNumColor[number].Ledcolor.ToString());


                            viewmodel.LedGradientNumColor[number - 1].StartColor = startColor;

                            viewmodel.LedGradientNumColor[number - 1].StopColor = stopColor;


                            // Circle panels add a closing segment at the last key, which runs from
                            // the last LED back to LED index 0. With 8 LEDs, key "8" sets segment
                            // 6 from LED 6 to LED 7, and segment 7 from LED 7 to LED 0.
                            if ((number + 1) == LEDStateSetting.LEDNumList.Count())
                            {
                                startColor = stopColor;

                                stopColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(viewmodel.LedNumColor[0].Ledcolor.ToString());


                                viewmodel.LedGradientNumColor[number].StartColor = startColor;

                                viewmodel.LedGradientNumColor[number].StopColor = stopColor;
                            }

                        }
                        else
                        {
                            Color startColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(viewmodel.LedNumColor[(number + 1) - 2].Ledcolor.ToString());

                            Color stopColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(viewmodel.LedNumColor[number].Ledcolor.ToString());


                            viewmodel.LedGradientNumColor[number - 1].StartColor = startColor;

                            viewmodel.LedGradientNumColor[number - 1].StopColor = stopColor;
                        }
                    }
                }

                var dev = StaticPanel.Children.Cast<IStaticPanel>().Single(s => s.MysticVer == viewmodel.CurrentDeviceVer);

                // Versions from V14 up also rebuild the single-line gradient: its stops are
                // cleared, recreated for the panel's direction and LED count, then each LED's
                // colour is placed by its number.
                if ((int)dev.MysticVer >= (int)Command.NuvotonVer.V14)
                {
                    viewmodel.GradientColorWithSingleLiner.GradientColor.GradientStops.Clear();
                    viewmodel.GradientColorWithSingleLiner.CreateGradientColorForSingleLiner(dev.ColorDirection, viewmodel.LedNumColor.Count);
                    foreach (StaticColorModel item in viewmodel.LedNumColor)
                    {
                        viewmodel.SetLinerGradientColor( Convert.ToInt32(item.Lednumber), (Color)System.Windows.Media.ColorConverter.ConvertFromString(item.Ledcolor.ToString()));
                    }
                }

            }
            else
            {
                // Build path: models are appended in list order. Every LED after the first gets a
                // segment from the LED appended before it, so keys must arrive as 1, 2, 3 for
                // LedNumColor[n-2] to exist. The segment's shape follows the current panel's
                // ColorDirection, and CurrentGradientColorMaxmizeCount is copied from that panel.
                foreach (var item in LEDStateSetting.LEDNumList)
                {
                    StaticColorModel model = new StaticColorModel();

                    model.Lednumber = item.Key;
                    model.Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(item.Value);

                    if (Convert.ToInt32(model.Lednumber) > 1)
                    {

                        Color startColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(viewmodel.LedNumColor[Convert.ToInt32(model.Lednumber) - 2].Ledcolor.ToString());

                        Color stopColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(model.Ledcolor.ToString());


                        GradientColorModel gradientModel = new GradientColorModel { StartColor = startColor, StopColor = stopColor };

                        foreach (var dev in StaticPanel.Children)
                        {
                            IStaticPanel staticPanel = (IStaticPanel)dev;

                            if (viewmodel.CurrentDeviceVer == staticPanel.MysticVer)
                            {
                                viewmodel.CurrentGradientColorMaxmizeCount = staticPanel.MaxmizeGradientCount;

                                switch (staticPanel.ColorDirection)
                                {
                                    case GradientColorDirection.LeftToRight:
                                        gradientModel.CreateHorizontalGradientColor(GradientColorDirection.LeftToRight);
                                        break;
                                    case GradientColorDirection.RightToLeft:
                                        gradientModel.CreateHorizontalGradientColor(GradientColorDirection.RightToLeft);
                                        break;
                                    case GradientColorDirection.UpToDown:
                                        gradientModel.CreateVerticalGradientColor(GradientColorDirection.UpToDown);
                                        break;
                                    case GradientColorDirection.Circle:
                                        gradientModel.CreateCircleGradientColor(Convert.ToInt32(model.Lednumber), staticPanel.MaxmizeGradientCount);
                                        break;
                                    default:
                                        break;
                                }

                                break;
                            }
                        }

                        viewmodel.LedGradientNumColor.Add(gradientModel);


                        // For a circle panel, the LED whose number equals the maximum gradient
                        // count also gets a segment back to the first LED. With a count of 8, LED
                        // 8 adds a segment from itself to index 8 - 8 = 0.
                        if (StaticPanel.Children.Cast<IStaticPanel>().Single(s => s.MysticVer == viewmodel.CurrentDeviceVer).ColorDirection == GradientColorDirection.Circle && Convert.ToInt32(model.Lednumber) == viewmodel.CurrentGradientColorMaxmizeCount)
                        {

                             startColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(model.Ledcolor.ToString());

                             stopColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(viewmodel.LedNumColor[Convert.ToInt32(model.Lednumber) - viewmodel.CurrentGradientColorMaxmizeCount].Ledcolor.ToString());


                            GradientColorModel gradientModel2 = new GradientColorModel { StartColor = startColor, StopColor = stopColor };

                            gradientModel2.CreateCircleGradientColor( Convert.ToInt32(model.Lednumber), viewmodel.CurrentGradientColorMaxmizeCount);

                            viewmodel.LedGradientNumColor.Add(gradientModel2);

                        }
                    }

                    viewmodel.LedNumColor.Add(model);
                }
               

               
                // On the build path the single-line gradient is always created; the update path
                // recreates it only for V14 and later.
                var dev2= StaticPanel.Children.Cast<IStaticPanel>().Single(s => s.MysticVer == viewmodel.CurrentDeviceVer);


                viewmodel.GradientColorWithSingleLiner.CreateGradientColorForSingleLiner(dev2.ColorDirection, viewmodel.LedNumColor.Count);
                foreach (StaticColorModel item in viewmodel.LedNumColor)
                {
                    viewmodel.SetLinerGradientColor(Convert.ToInt32(item.Lednumber), (Color)System.Windows.Media.ColorConverter.ConvertFromString(item.Ledcolor.ToString()));
                }

               


            }
        }

        private void UpdateGradientColor()
        {
            if (viewmodel.LedGradientNumColor.Count != 0)
            {
                viewmodel.LedGradientNumColor.Clear();
            }

            foreach (var item in LEDStateSetting.LEDNumList)
            {
                StaticColorModel model = new StaticColorModel();

                model.Lednumber = item.Key;
                model.Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(item.Value);

                if (Convert.ToInt32(model.Lednumber) > 1)
                {

                    Color startColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(viewmodel.LedNumColor[(Convert.ToInt32(model.Lednumber) - 2)].Ledcolor.ToString());

                    Color stopColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(model.Ledcolor.ToString());


                    GradientColorModel gradientModel = new GradientColorModel { StartColor = startColor, StopColor = stopColor };

                    foreach (var dev in StaticPanel.Children)
                    {
                        IStaticPanel staticPanel = (IStaticPanel)dev;

                        if (viewmodel.CurrentDeviceVer == staticPanel.MysticVer)
                        {

                            switch (staticPanel.ColorDirection)
                            {

                                case GradientColorDirection.LeftToRight:
                                    gradientModel.CreateHorizontalGradientColor(GradientColorDirection.LeftToRight);
                                    break;
                                case GradientColorDirection.RightToLeft:
                                    gradientModel.CreateHorizontalGradientColor(GradientColorDirection.RightToLeft);
                                    break;
                                case GradientColorDirection.UpToDown:
                                    gradientModel.CreateVerticalGradientColor(GradientColorDirection.UpToDown);
                                    break;
                                default:
                                    break;
                            }

                            break;
                        }
                    }

                    viewmodel.LedGradientNumColor.Add(gradientModel);
                }
            }
        }

        /// <summary>
        /// Monitor Switch control for NXG
        /// </summary>
        /// <param name="number">
        /// Current monitor index. Start with 0               
        /// </param>
        private void UpdateMonitorSwitch(int number)
        {
            // Turns the controller's zero-based index into the one-based label and sets the
            // arrows. The first monitor enables only Next, a middle one enables both, and one at
            // or past MonitorCount enables only Previous. With 3 monitors, index 1 gives "-2" with
            // both arrows enabled. The selected monitor's version and mode are loaded afterwards.
            NumberOfMonitor = number + 1; //number start with 0    
            LbMonitorCount.Content = LanguageProvider.FindString(LanguageProvider.ResourceType.Monitor) + "-" + NumberOfMonitor.ToString();

            if (NumberOfMonitor < 2)
            {
                this.BtnNextMonitor.IsEnabled = true;
                this.BtnPreviousMonitor.IsEnabled = false;
            }
            else if (NumberOfMonitor >= 2 && NumberOfMonitor < MonitorCount)
            {
                this.BtnNextMonitor.IsEnabled = true;
                this.BtnPreviousMonitor.IsEnabled = true;
            }
            else if (NumberOfMonitor >= MonitorCount)
            {
                this.BtnNextMonitor.IsEnabled = false;
                this.BtnPreviousMonitor.IsEnabled = true;
            }

            UpdateDeviceVerState();

            LEDMsg.CmdMode mode = (LEDMsg.CmdMode)LEDStateSetting.GetMode();
            UpdateUI(mode);
        }

        /// <summary>
        /// Update the device command version.
        /// </summary>
        private void UpdateDeviceVerState()
        {
            // The version string is parsed case-insensitively into Command.NuvotonVer; an unknown
            // name makes Enum.Parse throw.
            Command.NuvotonVer dev = (Command.NuvotonVer)System.Enum.Parse(typeof(Command.NuvotonVer), LEDStateSetting.GetDeviceCommandVer(), true);

            // Only V2 devices load the logo-light toggle into the view model.
            if (dev == Command.NuvotonVer.V2)
                viewmodel.DragonShieldLightEnable = LEDStateSetting.GetDragonShieldLightEnable();

            // V0 is treated as V1, and the corrected value is written back to LEDStateSetting.
            if (dev == Command.NuvotonVer.V0)
            {
                dev = Command.NuvotonVer.V1;
                LEDStateSetting.SetDeviceCommandVer(dev.ToString());
            }


            // When the version is unchanged the LED lists are kept and are loaded only if empty. A
            // version change clears both lists, so LoadLedNumber takes its build path for the new
            // layout.
            if (dev == viewmodel.CurrentDeviceVer)
            {
                if (viewmodel.LedNumColor.Count == 0)
                    LoadLedNumber();

                return;
            }
            else
                viewmodel.CurrentDeviceVer = dev;

            if (viewmodel.LedNumColor.Count > 0)
                viewmodel.LedNumColor.Clear();

            if (viewmodel.LedGradientNumColor.Count > 0)
                viewmodel.LedGradientNumColor.Clear();

            LoadLedNumber();
        }

        /// <summary>
        /// Update layout ui according LED Mode
        /// </summary>        
        private void UpdateUI(LEDMsg.CmdMode mode)
        {
            // Shows a mode in the UI only and never sends anything. Both picker kinds are closed.
            // Static and Disable show no animation; every other listed mode sets MediaSource to
            // its GIF and checks its button. A mode not listed leaves every button as it was.
            // Setting IsChecked raises Checked, so callers detach the mode handlers first.
            if (mode == LEDMsg.CmdMode.Static)
            {
                viewmodel.IsStaticMode = true;
            }
            else
            {
                viewmodel.IsStaticMode = false;
            }

            this.viewmodel.CurrentLEDMode = mode;

            ColorPickerCtrl.CloseColorPicker();
            CloseOpeningColorPicker();

            GifImage.Visibility = Visibility.Collapsed;

            switch (mode)
            {
                case LEDMsg.CmdMode.Static:
                {
                    RbtnStatc.IsChecked = true;
                    break;
                }
                case LEDMsg.CmdMode.Audio:
                {
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri("pack://application:,,,/EffectImage/Audio.gif");
                    RbtnAudio.IsChecked = true;
                    break;
                }
                case LEDMsg.CmdMode.Breathing:
                {
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri("pack://application:,,,/EffectImage/Breathing.gif");
                    RbtnBreathing.IsChecked = true;
                        break;
                }
                case LEDMsg.CmdMode.Disable:
                {
                    RbtnDisable.IsChecked = true;
                    break;
                }
                case LEDMsg.CmdMode.Flashing:
                {   
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri("pack://application:,,,/EffectImage/Flashing.gif");
                    RbtnFlashing.IsChecked = true;
                       break;
                }
                case LEDMsg.CmdMode.Lighting:
                {
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri("pack://application:,,,/EffectImage/Lightning.gif");
                    RbtnLightning.IsChecked = true;
                        break;
                }
                case LEDMsg.CmdMode.Marquee:
                {
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri("pack://application:,,,/EffectImage/Marquee.gif");
                    RbtnMarquee.IsChecked = true; 
                    break;
                }
                case LEDMsg.CmdMode.Rainbow:
                {
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri("pack://application:,,,/EffectImage/Rainbow.gif");
                    RbtnRainbow.IsChecked = true;
                    break;
                }
                case LEDMsg.CmdMode.Random:
                {
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri("pack://application:,,,/EffectImage/Random.gif");
                    RbtnRandom.IsChecked = true;
                    break;
                }
                case LEDMsg.CmdMode.Meteor:
                {
                    GifImage.Visibility = Visibility.Visible;
                    viewmodel.MediaSource = new Uri("pack://application:,,,/EffectImage/Meteor-Shower.gif");
                    RbtnMeteor.IsChecked = true;
                    break;
                }

                case LEDMsg.CmdMode.ScreenExtractorColor:
                    {
                        GifImage.Visibility = Visibility.Visible;
                        viewmodel.MediaSource = new Uri("pack://application:,,,/EffectImage/Synchronize.gif");
                        RbtnSynchronize.IsChecked = true;
                        break;
                    }
                default:
                    break;
            }
        }

        private void UpdateColorPickerControlState(Grid controls, bool isEnable)
        {
            foreach (CheckBox check in controls.Children.OfType<CheckBox>())
            {


                check.IsEnabled = isEnable;

                if (isEnable == false)
                    check.Visibility = Visibility.Hidden;
                else
                    check.Visibility = Visibility.Visible;
            }

            foreach (Rectangle rect in controls.Children.OfType<Rectangle>())
            {
                if (isEnable == false)
                    rect.Visibility = Visibility.Hidden;
                else
                    rect.Visibility = Visibility.Visible;
            }
        }

        private void EnableStaticColorPanel(bool isEnable)
        {
            switch (viewmodel.CurrentDeviceVer)
            {

                case Command.NuvotonVer.V1:

                    UpdateColorPickerControlState(MAG27MAG24_StaticPanel.ColorPanel, isEnable);

                    break;
                case Command.NuvotonVer.V2:

                    UpdateColorPickerControlState(NXG251NXG252_StaticPanel.NXGColorSubPanel, isEnable);
                    NXG251NXG252_StaticPanel.NXGLogoLightPanel.IsEnabled = isEnable;

                    if (isEnable == false)
                        NXG251NXG252_StaticPanel.NXGLogoLightPanel.Visibility = Visibility.Collapsed;
                    else
                        NXG251NXG252_StaticPanel.NXGLogoLightPanel.Visibility = Visibility.Visible;
                    break;
                case Command.NuvotonVer.V3:

                    UpdateColorPickerControlState(MAG32StaticPanel.MAG32ColorPanel, isEnable);
                    break;
                default:
                    break;
            }
        }

        private void UpdateColorBoxControlState(Grid controls)
        {
            if (viewmodel.ColorSelectAll == false)
            {
                foreach (var cb in controls.Children.OfType<CheckBox>())
                {
                    if (cb != null && cb.IsChecked.Value == true)
                    {
                        cb.IsChecked = false;
                    }
                }
            }
            else
            {
                foreach (var cb in controls.Children.OfType<CheckBox>())
                {
                    if (cb != null)
                    {
                        cb.IsChecked = true;
                    }
                }
            }
        }


        private void UpdateStaticColorPanelState()
        {
            switch (viewmodel.CurrentDeviceVer)
            {

                case Command.NuvotonVer.V1:

                    UpdateColorBoxControlState(MAG27MAG24_StaticPanel.ColorPanel);
                    break;
                case Command.NuvotonVer.V2:

                    UpdateColorBoxControlState(NXG251NXG252_StaticPanel.NXGColorSubPanel);
                    break;
                case Command.NuvotonVer.V3:

                    UpdateColorBoxControlState(MAG32StaticPanel.MAG32ColorPanel);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// add checked event for LED Mode
        /// </summary>        
        private void AddLedModeCheckedEvent()
        {
            // Must be paired with RemoveLedModeCheckedEvent: two calls without a removal in
            // between attach each handler twice, and one check would then send its mode twice.
            RbtnAudio.Checked += new RoutedEventHandler(RbtnAudio_Checked);
            RbtnBreathing.Checked += RbtnBreathing_Checked;
            RbtnDisable.Checked += RbtnDisable_Checked;
            RbtnFlashing.Checked += RbtnFlashing_Checked;
            RbtnLightning.Checked += RbtnLightning_Checked;
            RbtnMarquee.Checked += RbtnMarquee_Checked;
            RbtnRainbow.Checked += RbtnRainbow_Checked;
            RbtnRandom.Checked += RbtnRandom_Checked;
            RbtnStatc.Checked += RbtnStatc_Checked;
            RbtnMeteor.Checked += RbtnMeteor_Checked;
            RbtnSynchronize.Checked += RbtnSynchronize_Checked;
        }


        /// <summary>
        /// Remove all checked event for LED Mode
        /// </summary>
        private void RemoveLedModeCheckedEvent()
        {
            RbtnAudio.Checked -= new RoutedEventHandler(RbtnAudio_Checked);
            RbtnBreathing.Checked -= RbtnBreathing_Checked;
            RbtnDisable.Checked -= RbtnDisable_Checked;
            RbtnFlashing.Checked -= RbtnFlashing_Checked;
            RbtnLightning.Checked -= RbtnLightning_Checked;
            RbtnMarquee.Checked -= RbtnMarquee_Checked;
            RbtnRainbow.Checked -= RbtnRainbow_Checked;
            RbtnRandom.Checked -= RbtnRandom_Checked;
            RbtnStatc.Checked -= RbtnStatc_Checked;
            RbtnMeteor.Checked -= RbtnMeteor_Checked;
            RbtnSynchronize.Checked -= RbtnSynchronize_Checked;
        }

        /// <summary>
        /// Save LED mode into LEDStateSetting and send cmd to MonitorMysticLight
        /// Update UI
        /// </summary>
        /// <param name="mode"></param>
        private void SwitchMode(LEDMsg.CmdMode mode)
        {
            // User-driven change: the mode is stored and sent to the controller first. The
            // handlers are then detached around UpdateUI, so its IsChecked assignment cannot start
            // another SwitchMode.
            LEDStateSetting.SetMode((int)mode);

            MsgSender.Send(MonitorCmdControl, (int)mode);

            RemoveLedModeCheckedEvent();

            UpdateUI(mode);

            AddLedModeCheckedEvent();
        }

        /// <summary>
        /// Controller-driven change: the same UI update as SwitchMode, but nothing is stored or
        /// sent, so a notification is never echoed back.
        /// </summary>
        private void RemoteSwitchMode(LEDMsg.CmdMode mode)
        {
            RemoveLedModeCheckedEvent();

            UpdateUI(mode);

            AddLedModeCheckedEvent();
        }

        /// <summary>
        /// Refreshes LEDStateSetting's own data only. The result of GetLedNum is discarded, and the
        /// view model's colours are not reloaded here.
        /// </summary>
        private void RemoteUpdateColorSet()
        {
            LEDStateSetting.GetLedNum();
            LEDStateSetting.SyncLEDNumberListData();
        }

        /// <summary>
        /// Colse opening color picker control
        /// </summary>
        private void CloseOpeningColorPicker()
        {
            // Closes the popup picker of the V1, V2 or V3 panel only; panels for other
            // versions are left alone. Every caller also calls ColorPickerCtrl.CloseColorPicker.
            switch (viewmodel.CurrentDeviceVer)
            {

                case Command.NuvotonVer.V1:
                    if (MAG27MAG24_StaticPanel.ColorPickerPopup.IsOpen)
                        MAG27MAG24_StaticPanel.ColorPickerPopup.IsOpen = false;
                    break;
                case Command.NuvotonVer.V2:
                    if (NXG251NXG252_StaticPanel.ColorPickerPopup.IsOpen)
                        NXG251NXG252_StaticPanel.ColorPickerPopup.IsOpen = false;
                    break;
                case Command.NuvotonVer.V3:
                    if (MAG32StaticPanel.ColorPickerPopup.IsOpen)
                        MAG32StaticPanel.ColorPickerPopup.IsOpen = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Main window and sub control ui will resize by monitor resolution.
        /// </summary>
        private void MonitorResolutionChange_ResizeUI()
        {

            // Scales the 1180 by 615 design with the primary screen width, up to a factor of 1. At
            // a width of 1366 the factor is 1366/1920, about 0.711, which gives about 840 by 438.
            // Widths above 1920 keep the design size. The return value of getScalingFactor is not
            // used.
            NativeMethod.getScalingFactor();

            double uiScaling = 1;
            cSystemWidth = SystemParameters.PrimaryScreenWidth;

            // PrimaryScreenWidth is in WPF device-independent units, so a 1920-pixel screen at
            // 150% scaling reports 1280, and the factor becomes 0.667.
            if (SystemParameters.PrimaryScreenWidth <= 1920)
            {
                uiScaling = (SystemParameters.PrimaryScreenWidth) / (1920);
            }

            mainwindowHeight = 615 * uiScaling;
            mainwindowWidth = 1180 * uiScaling;

            // The same factor goes to every static panel, each cast to IStaticPanel as in Init.
            foreach (UserControl uc in StaticPanel.Children.OfType<UserControl>())
            {
                ((IStaticPanel)uc).UIScaling = uiScaling;
            }
            this.Height = mainwindowHeight;
            this.Width = mainwindowWidth;

        }

        /// <summary>
        /// Shrink marquee text font size to fit the TextBlock height
        /// </summary>
        private void TextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Compares TxbMarquee's rendered height with the sender's Height. If the text is
            // taller, the font size is scaled by the square root of their ratio and rounded down:
            // text 20 high in a box 10 high gives a factor of about 0.707, so size 16 becomes 11.
            // If Height is unset (NaN), the comparison is false and nothing changes.
            TextBlock txt = sender as TextBlock;

            if (txt != null)
            {
                double ActualHeight = txt.Height;

                if (TxbMarquee.ActualHeight > ActualHeight)
                {
                    double heightScale =
            Math.Sqrt(ActualHeight / TxbMarquee.ActualHeight);
                    TxbMarquee.FontSize = Math.Floor(TxbMarquee.FontSize * heightScale);
                }
            }
        }
        #endregion

        /// <summary>
        /// Records the select-all toggle in LEDStateSetting; viewmodel.ColorSelectAll is not
        /// changed here.
        /// </summary>
        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            LEDStateSetting.SetColorSelectAll(true);
        }

        private void RbColorSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            LEDStateSetting.SetColorSelectAll(false);
        }

        /// <summary>
        /// Restores the stored default colours and reloads them into the existing view-model items
        /// through LoadLedNumber. It then turns on select-all, so the next picker edit applies to
        /// every LED, and sends the current mode to the controller as after any saved edit.
        /// </summary>
        private void BtnLoadDefaultColor_Click(object sender, RoutedEventArgs e)
        {
            LEDStateSetting.RestoreDefaultColor();
            LoadLedNumber();
            viewmodel.ColorSelectAll = true;
            MsgSender.Send(MonitorCmdControl, LEDStateSetting.GetMode());
        }
    }
}
