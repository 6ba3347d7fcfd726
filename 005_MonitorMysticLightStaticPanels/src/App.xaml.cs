using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using MysticLightLibrary.Command;

namespace MonitorMysticLight
{
    /// <summary>
    /// Loads the words of the current language, then shows MainWindow.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            MultiLanguage.LanguageProvider.Init();
            base.OnStartup(e);
        }
    }

    /// <summary>
    /// Shows a static panel only for its own device version, and only in the static mode: the
    /// values are the view model's CurrentDeviceVer and IsStaticMode and the panel's MysticVer.
    /// </summary>
    public class StaticPanelVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool shown = values.Length == 3 && values[0] is NuvotonVer device && values[1] is bool isStatic
                && values[2] is NuvotonVer panel && isStatic && device == panel;
            return shown ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
