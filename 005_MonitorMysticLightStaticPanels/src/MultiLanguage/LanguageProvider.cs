/*
 * The words of the window and tray menu: the language dictionary of the current culture
 * (Resources/Language/<culture>.xaml, else its language, else en), merged into the application
 * resources, and looked up by ResourceType name.
 */
using System;
using System.Globalization;
using System.Windows;

namespace MonitorMysticLight.MultiLanguage
{
    internal class LanguageProvider
    {
        public enum ResourceType
        {
            None,
            Monitor,
            Open,
            Exit,
        }

        private const string ResourcePath = "Resources/Language/";

        public static void Init()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            foreach (string name in new[] { culture.Name, culture.TwoLetterISOLanguageName, "en" })
            {
                try
                {
                    var dictionary = new ResourceDictionary { Source = new Uri(ResourcePath + name + ".xaml", UriKind.Relative) };
                    Application.Current.Resources.MergedDictionaries.Add(dictionary);
                    return;
                }
                catch (Exception)
                {
                }
            }
        }

        public static string FindString(ResourceType type)
        {
            return Application.Current.TryFindResource(type.ToString()) as string ?? string.Empty;
        }
    }
}
