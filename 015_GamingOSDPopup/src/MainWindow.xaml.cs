/*
 * Shows the popup in a theme chosen from a per-user registry value, closes the whole application
 * after three seconds, and brings itself forward when another launch posts message 4752. The
 * constructor picks the theme and starts the timer. Once the native handle exists, a hook routes
 * incoming messages to ShowInForeground, and closing the window removes the hook.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using GamingOSDPopup.Helper;

namespace GamingOSDPopup
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        public static IntPtr handle = IntPtr.Zero;
        private DispatcherTimer timer;
        private HwndSource hwndSrc;

        public MainWindow()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            ReadThemeType();

            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(3);
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        private void ReadThemeType()
        {
            string themeType = string.Empty;
            // A missing Theme key, a missing value or an empty value leaves themeType empty, and
            // ChangeTheme then uses the default dictionary.
            RegistryUnit.TryGetKeyValue(RegistryUnit.ThemeSettingKeyPath, "Type", out themeType);
            ChangeTheme(themeType);
        }

        private void ChangeTheme(string type)
        {
            // The chosen file name is appended to this base, so "MAG" yields RD_Popup_MAG.xaml,
            // while "GI" and any unknown type both use RD_Popup.xaml.
            string path = "pack://application:,,,/OSDAppPopup;component/Resources/Dictionary/";

            switch (type)
            {
                case "GI":
                    path += "RD_Popup.xaml";
                    break;
                case "MPG":
                    path += "RD_Popup_MPG.xaml";
                    break;
                case "MAG":
                    path += "RD_Popup_MAG.xaml";
                    break;
                case "MEG":
                    path += "RD_Popup_MEG.xaml";
                    break;
                default:
                    path += "RD_Popup.xaml";
                    break;
            }

            try
            {
                // Removes only the first merged dictionary, so a second call replaces the theme
                // loaded before instead of stacking another one on top.
                if (this.Resources.MergedDictionaries.Count > 0)
                    this.Resources.MergedDictionaries.RemoveAt(0);
            }

            catch { }

            ResourceDictionary themeDictionary = new ResourceDictionary();
            themeDictionary.Source = new Uri(path, UriKind.Absolute);
            this.Resources.MergedDictionaries.Add(themeDictionary);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            // Shuts down the application rather than just hiding the window, so this process ends
            // and releases its hold on the single-instance mutex.
            App.Current.Shutdown();
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // The hook needs the native handle, which exists only once SourceInitialized fires and
            // not in the constructor.
            hwndSrc = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);

            handle = hwndSrc.Handle;
            hwndSrc.AddHook(new HwndSourceHook(WndProc));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (hwndSrc != null)
            {
                hwndSrc.RemoveHook(new HwndSourceHook(WndProc));
            }
        }

        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 4752)
            {
                ShowInForeground();
            }

            // Leaves handled false and returns zero, so every message, including 4752, still
            // reaches normal window processing.
            return IntPtr.Zero;
        }

        private void ShowInForeground()
        {
            try
            {
                if (!this.IsVisible)
                {
                    this.Show();
                }

                if (this.WindowState == WindowState.Minimized)
                {
                    this.WindowState = WindowState.Normal;
                }

                Win32Api.FocusWindow(MainWindow.handle);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is no longer down, and that exception is
            // ignored.
            try { this.DragMove(); }
            catch { }
        }
    }
}
