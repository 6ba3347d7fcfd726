/*
 * Shows the permission choice unless a choice was remembered at startup; in that case it launches
 * the tool at once and shuts down. The theme comes from the per-user Theme registry value. A hook
 * on the window handle answers message 4752 from a second copy by bringing the window forward.
 * Either launch button hides the window, releases the single-instance mutex, optionally stores the
 * choice, starts the tool and ends the application.
 */
using GamingOSDPermissionSelector.Helper;
using GamingOSDPermissionSelector.Properties;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace GamingOSDPermissionSelector
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            if (AppSetting.PermissionSelected)
            {
                Visibility = Visibility.Hidden;
                // Any stored value other than Complete, including None or an unknown number,
                // starts the tool without elevation.
                if (AppSetting.SelectedType == RegistryUnit.PermissionType.Complete)
                    AdminHelper.StartElevated();
                else
                    AdminHelper.Start();

                Application.Current.Shutdown();
            }
            ReadThemeType();
        }

        private void ReadThemeType()
        {
            string type = string.Empty;
            // A missing key or an empty value leaves type empty, which falls through to the
            // default dictionary.
            RegistryUnit.TryGetKeyValue(RegistryUnit.ThemeSettingKeyPath, "Type", out type);
            ChangeTheme(type);
        }

        private void ChangeTheme(string type)
        {
            string themePath = "pack://application:,,,/OSDAppPermissionSelector;component/Resources/Dictionary/";
            switch (type)
            {
                case "MPG":
                    themePath += "RD_Selector_MPG.xaml";
                    break;
                case "MEG":
                    themePath += "RD_Selector_MEG.xaml";
                    break;
                case "MAG":
                    themePath += "RD_Selector_MAG.xaml";
                    break;
                default:
                    themePath += "RD_Selector.xaml";
                    break;
            }

            //// 加入主题资源字典  
            // 卸载上一个皮肤文件，切记第一个皮肤资源字典必须是程序默认样式(否则报错: path cannot be relative)
            try
            {
                // Index 0 holds the theme added on the last call. The window's own dictionary
                // starts empty, so the first call removes nothing.
                if (Resources.MergedDictionaries.Count > 0)
                {
                    Resources.MergedDictionaries.RemoveAt(0);
                }
            }
            catch
            {

            }
            ResourceDictionary themeDictionary = new ResourceDictionary();
            // A pack URI that cannot be loaded throws here, outside any try, so the exception ends
            // window construction.
            themeDictionary.Source = new Uri(themePath, UriKind.Absolute);
            Resources.MergedDictionaries.Add(themeDictionary);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws if the left button is already released, so the title-less window
                // is moved this way with that error ignored.
                DragMove();
            }
            catch { }
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // The handle exists only after SourceInitialized, so the hook is attached here and the
            // static handle is kept for ShowInForeground.
            _hwndSrc = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            handle = _hwndSrc.Handle;
            _hwndSrc.AddHook(new HwndSourceHook(WndProc));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (_hwndSrc != null)
            {
                // A new delegate to the same method compares equal, so this removes the hook added
                // earlier.
                _hwndSrc.RemoveHook(new HwndSourceHook(WndProc));
            }
        }

        #region Window Pop

        public static IntPtr handle = IntPtr.Zero;

        private HwndSource _hwndSrc;

        private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            // Handled stays false and zero is returned, so the message still reaches the default
            // window procedure.
            if (msg == 4752)
            {
                ShowInForeground();
            }
            return IntPtr.Zero;
        }

        private void ShowInForeground()
        {
            try
            {
                if (!IsVisible)
                    Show();

                if (WindowState == WindowState.Minimized)
                    WindowState = WindowState.Normal;

                Win32Api.FocusWindow(handle);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        #endregion

        // Permission Selected     
        private void AdminButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Visibility = Visibility.Hidden;

                // Closing the mutex lets a later selector start normally instead of finding this
                // closing copy.
                App.mutex.Dispose();

                // IsChecked is nullable, so only a definite check stores the choice.
                if (NotAlarmCb.IsChecked == true)
                    RegistryUnit.SetSelectedPermissionGUID(RegistryUnit.PermissionType.Complete);
            }
            catch
            {
            }
            // This call is outside the try, so the tool is launched even when hiding the window or
            // saving the choice failed.
            AdminHelper.StartElevated();
            Application.Current.Shutdown();
        }

        private void UserButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Visibility = Visibility.Hidden;

                App.mutex.Dispose();

                if (NotAlarmCb.IsChecked == true)
                    RegistryUnit.SetSelectedPermissionGUID(RegistryUnit.PermissionType.Incomplete);
            }
            catch
            {
            }
            AdminHelper.Start();
            Application.Current.Shutdown();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
