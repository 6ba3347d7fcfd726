/*
 * Shows a themed popup for an OLED care event and reports back which action ended it. Init loads
 * the theme dictionary, stores the count and event type, sets up a 50-second timer and fills the
 * view model and panel visibility from the event type. Window_Loaded starts the timer. Each button
 * handler and the timer tick stop the timer and raise OnPopupWindowAck with the stored count and a
 * result code. Init should run before the window loads, because Window_Loaded starts the timer
 * whose interval and Tick handler Init sets. SourceInitialized places the window near the
 * bottom-right of the work area, and MoveWindow re-applies that position in device pixels.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using OSDPopupHandler.Helper;
using OSDPopupHandler.MutilLanguage;
using OLEDCareLibrary;

using System.Windows.Threading;
using System.Xml.Linq;



namespace OSDPopupHandler
{
    public partial class OSDPopupWindow : Window
    {
        /// <summary>
        /// The count argument is the value given to Init. The result argument identifies the
        /// action: 1 Cancel, 2 Execute, 3 timeout, 4 UI Cancel, 5 UI Execute, 6 Later.
        /// </summary>
        public delegate void dlg_OnPopupWindowAck(int count, int result);
        /// <summary>
        /// Every raise site checks for null first, so the popup still works with no subscriber; the
        /// action is then only logged.
        /// </summary>
        public event dlg_OnPopupWindowAck OnPopupWindowAck;

        /// <summary>
        /// Echoed unchanged in every OnPopupWindowAck call and shown in the Status text.
        /// </summary>
        private int count;
        /// <summary>
        /// Raw integer form of the OLEDCareEventType passed to Init; UpdateStatus receives it cast
        /// back to the enum.
        /// </summary>
        private int type;

        /// <summary>
        /// One timer per window; stopping it in every handler keeps the timeout from reporting a
        /// second result after a button has already answered.
        /// </summary>
        private DispatcherTimer countTimer = new DispatcherTimer();

        private OSDPopupViewModel viewModel;
        public OSDPopupWindow()
        {
            // InitializeComponent must come first so that named elements such as Status and the
            // panels exist before Init touches them.
            InitializeComponent();
            viewModel = new OSDPopupViewModel();
            // XAML bindings for Title and Content1 to Content3 read from this view model, so later
            // assignments in UpdateStatus reach the screen through it.
            this.DataContext = viewModel;
        }
        public void Init(int _count, int _type)
        {
            // Loading the theme before the content is filled means resources referenced by the
            // panels resolve against the selected dictionary.
            ChangeTheme();

            count = _count;
            type = _type;

            // After 50 seconds without a button press, CountTimer_Tick reports result 3.
            countTimer.Interval = TimeSpan.FromSeconds(50);

            // Only attaches the handler; the timer does not start until Window_Loaded.
            countTimer.Tick += CountTimer_Tick;



            // Event values that match no case leave the Status text, the view model strings and
            // the panel visibility as they were.
            UpdateStatus(count, (OLEDCareEventType)type);
        }

        /// <summary>
        /// Selects one of four resource dictionaries from the registry theme "Type" value. Missing,
        /// unknown or "GI" values all fall to the default dictionary: a null string in a C# switch
        /// reaches the default label. Any failure is swallowed, so the window keeps whatever
        /// resources it had.
        /// </summary>
        public void ChangeTheme()
        {
            try
            {
                string type = string.Empty;

                // The success flag is ignored; whatever ends up in type simply drives the switch
                // below.
                RegisterUnit.TryGetKeyValue(RegisterUnit.ThemeSettingKeyPath, "Type", out type);


                string url = "pack://application:,,,/OSDPopupHandler;component/Resources/Dictionary/";

                switch (type)
                {
                    // Sharing a section with "GI" makes RD_OSDPopupDictionary.xaml the fallback
                    // for every unrecognised theme name.
                    default:
                    case "GI":
                        url += "RD_OSDPopupDictionary.xaml";
                        break;
                    case "MAG":
                        url += "RD_OSDPopupDictionary_MAG.xaml";
                        break;
                    case "MPG":
                        url += "RD_OSDPopupDictionary_MPG.xaml";
                        break;
                    case "MEG":
                        url += "RD_OSDPopupDictionary_MEG.xaml";
                        break;
                }


                try
                {
                    // Index 0 is treated as the theme slot, so a repeated call replaces the
                    // previous theme instead of stacking another one. Any other dictionary placed
                    // first would be removed instead.
                    if (this.Resources.MergedDictionaries.Count > 0)
                    {
                        this.Resources.MergedDictionaries.RemoveAt(0);
                    }
                }
                catch { }


                ResourceDictionary RD = new ResourceDictionary();
                // If the pack URI fails to load, the outer catch returns after the old dictionary
                // has already been removed, leaving no theme dictionary merged.
                RD.Source = new Uri(url, UriKind.Absolute);

                this.Resources.MergedDictionaries.Add(RD);
            }
            catch { }
        }

        /// <summary>
        /// Fires once per showing because the timer is stopped on the first tick. It reports result
        /// 3 with the stored count.
        /// </summary>
        private void CountTimer_Tick(object sender, EventArgs e)
        {
            countTimer.Stop();
            if (OnPopupWindowAck != null)
            {
                OnPopupWindowAck(count, 3);
            }
            LogHelper.ConsoleLog("Popup window time out");
        }

        /// <summary>
        /// Positions the window in device-independent units so that its top-left corner is 571 by
        /// 342 units inside the work area's bottom-right corner. For example, with Right 1920 and
        /// Bottom 1040 it gives Left 1349 and Top 698.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            Rect desktopWorkingArea = System.Windows.SystemParameters.WorkArea;
            this.Left = desktopWorkingArea.Right - 571d;
            this.Top = desktopWorkingArea.Bottom - 342d;
            // Forces visibility here, before the first render, so the window appears at the
            // computed position.
            this.Visibility = Visibility.Visible;

            LogHelper.ConsoleLog("desktopWorkingArea: " + $"Right {desktopWorkingArea.Right} Bottom {desktopWorkingArea.Bottom} " +
                $"Window location Left:{this.Left} Top:{this.Top} Status:{this.Visibility}");
        }

        /// <summary>
        /// Re-applies the bottom-right placement through the Win32 MoveWindow call, which works in
        /// physical pixels rather than WPF units. For example, with Right 1280, Bottom 720 and a
        /// scale of 1.5, X = (1280 − 571) × 1.5 = 1063.5, truncated to 1063, and Y = (720 − 342) ×
        /// 1.5 = 567. All errors are swallowed.
        /// </summary>
        public void MoveWindow()
        {
            try
            {
                // Before the window's native source is created this handle is IntPtr.Zero, so the
                // call is only meaningful after SourceInitialized.
                IntPtr windowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                Rect desktopWorkingArea = System.Windows.SystemParameters.WorkArea;

                double scale = 1.0f;

                try
                {
                    // M11 is the horizontal DIP-to-pixel factor of the application's main window,
                    // such as 1.5 at 144 DPI. If there is no main window or presentation source,
                    // the exception is caught and the scale stays 1.0. The same factor is also
                    // applied to the vertical values.
                    scale = PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow).CompositionTarget.TransformToDevice.M11;
                }catch { }


                Point p = new Point((desktopWorkingArea.Right - 571d) * scale,
                    (desktopWorkingArea.Bottom - 342d) * scale);


                // Width and Height are scaled too, so the window keeps its size in physical
                // pixels; the casts truncate fractions.
                Win32Api.MoveWindow(windowHandle, (int)p.X, (int)p.Y, (int)(this.Width * scale), (int)(this.Height * scale));
            }
            catch { }
        }

        /// <summary>
        /// Uses three independent switches on the same event type: a debug Status line, localized
        /// title and body strings in the view model, and which of eight button panels is visible.
        /// The power-button cancel types and PanelProtectCanelWithoutLater have no Status case, so
        /// that text stays unchanged for them.
        /// </summary>
        void UpdateStatus(int count, OLEDCareEventType status)
        {
            switch (status)
            {
                case OLEDCareEventType.ShortTime:
                // Shares the Status text with ShortTime; the two differ only in the panel shown by
                // the third switch.
                case OLEDCareEventType.ShortTimeWithLater:
                    Status.Text = "Count:" + count.ToString() + " Auto Short Time"; break;
                case OLEDCareEventType.LongTime:
                    Status.Text = "Count:" + count.ToString() + " Auto Long Time"; break;
                case OLEDCareEventType.ForcedShortTime:
                    Status.Text = "Count:" + count.ToString() + " Forced Short Time"; break;
                case OLEDCareEventType.ForcedLongTime:
                    Status.Text = "Count:" + count.ToString() + " Forced Long Time"; break;
                case OLEDCareEventType.ManualShortTime_WarningMsg:
                    Status.Text = "Count:" + count.ToString() + " Manual Short Time"; break;
                case OLEDCareEventType.ManualLongTime_WarningMsg:
                    Status.Text = "Count:" + count.ToString() + " Manual Long Time"; break;
                case OLEDCareEventType.ManualShortTime_FromUI:
                    Status.Text = "Count:" + count.ToString() + " Manual Short Time from UI"; break;
                case OLEDCareEventType.ManualLongTime_FromUI:
                    Status.Text = "Count:" + count.ToString() + " Manual Long Time from UI"; break;
                default:
                    break;
            }
            // Long-time variants append the LongTime string to the title after a space. Content3
            // is non-empty only for the four forced types, which add ShortTimeAuto or
            // LongTimeAuto.
            switch (status)
            {
                case OLEDCareEventType.ShortTime:
                case OLEDCareEventType.ShortTimeWithLater:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle);
                    viewModel.Content1 = LanguageProvider.FindString(LanguageProvider.ResourceType.PanelUsingOver4Hours);
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.ForPanelQuality);
                    viewModel.Content3 = string.Empty;
                    break;
                case OLEDCareEventType.LongTime:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle) + " " + LanguageProvider.FindString(LanguageProvider.ResourceType.LongTime);
                    viewModel.Content1 = LanguageProvider.FindString(LanguageProvider.ResourceType.PanelUsingOver1500Hours);
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.ForPanelQuality);
                    viewModel.Content3 = string.Empty;
                    break;

                case OLEDCareEventType.ForcedShortTime:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle);
                    viewModel.Content1 = LanguageProvider.FindString(LanguageProvider.ResourceType.PanelUsingOver4Hours);
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.ForPanelQuality);
                    viewModel.Content3 = LanguageProvider.FindString(LanguageProvider.ResourceType.ShortTimeAuto);
                    break;
                case OLEDCareEventType.ForcedLongTime:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle) + " " + LanguageProvider.FindString(LanguageProvider.ResourceType.LongTime);
                    viewModel.Content1 = LanguageProvider.FindString(LanguageProvider.ResourceType.PanelUsingOver1500Hours);
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.ForPanelQuality);
                    viewModel.Content3 = LanguageProvider.FindString(LanguageProvider.ResourceType.LongTimeAuto);
                    break;

                case OLEDCareEventType.ManualShortTime_WarningMsg:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle);
                    viewModel.Content1 = LanguageProvider.FindString(LanguageProvider.ResourceType.ShortTimeNotComplete);
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.IfNeedsLater);
                    viewModel.Content3 = string.Empty;
                    break;

                case OLEDCareEventType.ManualLongTime_WarningMsg:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle) + " " + LanguageProvider.FindString(LanguageProvider.ResourceType.LongTime);
                    viewModel.Content1 = LanguageProvider.FindString(LanguageProvider.ResourceType.LongTimeNotComplete);
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.IfNeedsLater);
                    viewModel.Content3 = string.Empty;
                    break;



                // The FromUI cases leave Content1 empty and show only the quality note in
                // Content2.
                case OLEDCareEventType.ManualShortTime_FromUI:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle);
                    viewModel.Content1 = string.Empty;
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.ForPanelQuality);
                    viewModel.Content3 = string.Empty;
                    break;

                case OLEDCareEventType.ManualLongTime_FromUI:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle) + " " + LanguageProvider.FindString(LanguageProvider.ResourceType.LongTime);
                    viewModel.Content1 = string.Empty;
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.ForPanelQuality);
                    viewModel.Content3 = string.Empty;
                    break;
                // Both power-button short cancel types, with or without Later, share these
                // strings; only the panel chosen below differs.
                case OLEDCareEventType.AutoShortTimePowerButtonCancelWithLater:
                case OLEDCareEventType.AutoShortTimePowerButtonCancel:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle);
                    viewModel.Content1 = LanguageProvider.FindString(LanguageProvider.ResourceType.ShortTimeNotComplete);
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.PressButtonToDo);
                    viewModel.Content3 = string.Empty;
                    break;

                case OLEDCareEventType.AutoLongTimePowerButtonCancel:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle) + " " + LanguageProvider.FindString(LanguageProvider.ResourceType.LongTime);
                    viewModel.Content1 = LanguageProvider.FindString(LanguageProvider.ResourceType.LongTimeNotComplete);
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.PressButtonToDo);
                    viewModel.Content3 = string.Empty;
                    break;
                case OLEDCareEventType.ForcedShortTimePowerButtonCancel:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle);
                    viewModel.Content1 = LanguageProvider.FindString(LanguageProvider.ResourceType.ShortTimeNotComplete);
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.PressButtonToDo);
                    viewModel.Content3 = LanguageProvider.FindString(LanguageProvider.ResourceType.ShortTimeAuto);
                    break;
                case OLEDCareEventType.ForcedLongTimePowerButtonCancel:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle) + " " + LanguageProvider.FindString(LanguageProvider.ResourceType.LongTime);
                    viewModel.Content1 = LanguageProvider.FindString(LanguageProvider.ResourceType.LongTimeNotComplete);
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.PressButtonToDo);
                    viewModel.Content3 = LanguageProvider.FindString(LanguageProvider.ResourceType.LongTimeAuto);
                    break;

                // Uses the same strings as the auto short-time power-button cancel cases.
                case OLEDCareEventType.PanelProtectCanelWithoutLater:
                    viewModel.Title = LanguageProvider.FindString(LanguageProvider.ResourceType.PopupTitle);
                    viewModel.Content1 = LanguageProvider.FindString(LanguageProvider.ResourceType.ShortTimeNotComplete);
                    viewModel.Content2 = LanguageProvider.FindString(LanguageProvider.ResourceType.PressButtonToDo);
                    viewModel.Content3 = string.Empty;
                    break;
                default:
                    break;
            }

            // Each case sets all eight panels, so exactly one ends up visible. Hidden still
            // reserves layout space, which lets the panels overlap in the same area without
            // shifting it.
            switch (status)
            {
                // Shows the same NormalCancelPanel as the auto power-button cancel cases below, a
                // panel without a Later button.
                case OLEDCareEventType.PanelProtectCanelWithoutLater:
                    NormalCancelPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanel.Visibility = Visibility.Hidden;
                    ForcedPanel.Visibility = Visibility.Hidden;
                    WaringPanel.Visibility = Visibility.Hidden;
                    ManualFromUIPanel.Visibility = Visibility.Hidden;
                    NormalCancelPanel.Visibility = Visibility.Visible;
                    ForcedCancelPanel.Visibility = Visibility.Hidden;
                    break;
                // The only case that shows the cancel panel with a Later button.
                case OLEDCareEventType.AutoShortTimePowerButtonCancelWithLater:
                    NormalCancelPanelWithLater.Visibility = Visibility.Visible;
                    NormalPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanel.Visibility = Visibility.Hidden;
                    ForcedPanel.Visibility = Visibility.Hidden;
                    WaringPanel.Visibility = Visibility.Hidden;
                    ManualFromUIPanel.Visibility = Visibility.Hidden;
                    NormalCancelPanel.Visibility = Visibility.Hidden;
                    ForcedCancelPanel.Visibility = Visibility.Hidden;
                    break;
                // ShortTimeWithLater gets its own panel with Later, while ShortTime and LongTime
                // share NormalPanel below.
                case OLEDCareEventType.ShortTimeWithLater:
                    NormalCancelPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanelWithLater.Visibility = Visibility.Visible;
                    NormalPanel.Visibility = Visibility.Hidden;
                    ForcedPanel.Visibility = Visibility.Hidden;
                    WaringPanel.Visibility = Visibility.Hidden;
                    ManualFromUIPanel.Visibility = Visibility.Hidden;
                    NormalCancelPanel.Visibility = Visibility.Hidden;
                    ForcedCancelPanel.Visibility = Visibility.Hidden;
                    break;
                case OLEDCareEventType.ShortTime:
                case OLEDCareEventType.LongTime:
                    NormalCancelPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanel.Visibility = Visibility.Visible;
                    ForcedPanel.Visibility = Visibility.Hidden;
                    WaringPanel.Visibility = Visibility.Hidden;
                    ManualFromUIPanel.Visibility = Visibility.Hidden;
                    NormalCancelPanel.Visibility = Visibility.Hidden;
                    ForcedCancelPanel.Visibility = Visibility.Hidden;
                    break;
                case OLEDCareEventType.ForcedShortTime:
                case OLEDCareEventType.ForcedLongTime:
                    NormalCancelPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanel.Visibility = Visibility.Hidden;
                    ForcedPanel.Visibility = Visibility.Visible;
                    WaringPanel.Visibility = Visibility.Hidden;
                    ManualFromUIPanel.Visibility = Visibility.Hidden;
                    NormalCancelPanel.Visibility = Visibility.Hidden;
                    ForcedCancelPanel.Visibility = Visibility.Hidden;
                    break;
                case OLEDCareEventType.ManualShortTime_WarningMsg:
                case OLEDCareEventType.ManualLongTime_WarningMsg:
                    NormalCancelPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanel.Visibility = Visibility.Hidden;
                    ForcedPanel.Visibility = Visibility.Hidden;
                    WaringPanel.Visibility = Visibility.Visible;
                    ManualFromUIPanel.Visibility = Visibility.Hidden;
                    NormalCancelPanel.Visibility = Visibility.Hidden;
                    ForcedCancelPanel.Visibility = Visibility.Hidden;
                    break;
                case OLEDCareEventType.ManualShortTime_FromUI:
                case OLEDCareEventType.ManualLongTime_FromUI:
                    NormalCancelPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanel.Visibility = Visibility.Hidden;
                    ForcedPanel.Visibility = Visibility.Hidden;
                    WaringPanel.Visibility = Visibility.Hidden;
                    ManualFromUIPanel.Visibility = Visibility.Visible;
                    NormalCancelPanel.Visibility = Visibility.Hidden;
                    ForcedCancelPanel.Visibility = Visibility.Hidden;
                    break;
                case OLEDCareEventType.AutoShortTimePowerButtonCancel:
                case OLEDCareEventType.AutoLongTimePowerButtonCancel:
                    NormalCancelPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanel.Visibility = Visibility.Hidden;
                    ForcedPanel.Visibility = Visibility.Hidden;
                    WaringPanel.Visibility = Visibility.Hidden;
                    ManualFromUIPanel.Visibility = Visibility.Hidden;
                    NormalCancelPanel.Visibility = Visibility.Visible;
                    ForcedCancelPanel.Visibility = Visibility.Hidden;
                    break;
                case OLEDCareEventType.ForcedShortTimePowerButtonCancel:
                case OLEDCareEventType.ForcedLongTimePowerButtonCancel:
                    NormalCancelPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanelWithLater.Visibility = Visibility.Hidden;
                    NormalPanel.Visibility = Visibility.Hidden;
                    ForcedPanel.Visibility = Visibility.Hidden;
                    WaringPanel.Visibility = Visibility.Hidden;
                    ManualFromUIPanel.Visibility = Visibility.Hidden;
                    NormalCancelPanel.Visibility = Visibility.Hidden;
                    ForcedCancelPanel.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Reports result 2. The timer is stopped first so a pending timeout cannot add a second
        /// answer.
        /// </summary>
        private void ExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            countTimer.Stop();
            if (OnPopupWindowAck != null)
            {
                OnPopupWindowAck(count, 2);
            }

            LogHelper.ConsoleLog("From Scaler Execute Click");
        }

        /// <summary>
        /// Reports result 1; it logs the same message as the Execute handler.
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            countTimer.Stop();
            if (OnPopupWindowAck != null)
            {
                OnPopupWindowAck(count, 1);
            }

            LogHelper.ConsoleLog("From Scaler Execute Click");
        }

        /// <summary>
        /// Reports result 6; it logs the same message as the Execute handler.
        /// </summary>
        private void LaterBtn_Click(object sender, RoutedEventArgs e)
        {
            countTimer.Stop();
            if (OnPopupWindowAck != null)
            {
                OnPopupWindowAck(count, 6);
            }

            LogHelper.ConsoleLog("From Scaler Execute Click");
        }

        /// <summary>
        /// The 50-second timeout counts from the moment the window has loaded, not from Init.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            countTimer.Start();
        }

        /// <summary>
        /// Stopping on close keeps the tick from reporting a timeout for a window that is already
        /// gone.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                countTimer.Stop();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reports result 5, used by the panel shown for the FromUI event types.
        /// </summary>
        private void FromUIExecuteBtn_Click(object sender, RoutedEventArgs e)
        {
            countTimer.Stop();
            if (OnPopupWindowAck != null)
            {
                OnPopupWindowAck(count, 5);
            }

            LogHelper.ConsoleLog("From UI Execute Click");
        }

        /// <summary>
        /// Reports result 4, the cancel counterpart of FromUIExecuteBtn_Click.
        /// </summary>
        private void FromUICancelBtn_Click(object sender, RoutedEventArgs e)
        {
            countTimer.Stop();
            if (OnPopupWindowAck != null)
            {
                OnPopupWindowAck(count, 4);
            }

            LogHelper.ConsoleLog("From UI Cancel Click");
        }

        /// <summary>
        /// Alt+F4 arrives as Key.System with SystemKey F4. Marking it handled in the preview phase
        /// stops the default close, so the keyboard cannot dismiss the popup without one of the
        /// result paths above.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if ((e.Key == Key.System)
            && (e.SystemKey == Key.F4))
            {

                e.Handled = true;
                return;
            }
        }
    }
}
