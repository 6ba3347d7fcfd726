/*
 * Picks the language dictionary for the current culture and merges it into the application
 * resources, so string lookups through Application.Current find its entries.
 */
using System;
using System.Globalization;
using System.Windows;

namespace GamingOSDPermissionSelector.MutilLanguage
{
    class LanguageResource
    {
        public const string DefaultLanguageName = "en";
        const string FileExtention = ".xaml";
        const string ResourcePath = "Resources\\Language\\";

        public static string LanguageName
        {
            get;private set;
        }

        public static void Init()
        {
            //Get OS display language
            var cultureInfo = CultureInfo.CurrentCulture;
            LanguageName = cultureInfo.Name;

            //Check display language resource
            if (!IsResourceExist(LanguageName))
            {
                LanguageName = cultureInfo.TwoLetterISOLanguageName;

                if (!IsResourceExist(LanguageName))
                {
                    LanguageName = DefaultLanguageName;
                }                
            }

            //Set display language
            ResourceDictionary xaml = new ResourceDictionary();
            try
            {
                // If even the English dictionary fails to load, the error is swallowed and no
                // strings are merged, so every lookup returns empty.
                xaml.Source = new Uri(ResourcePath + LanguageName + FileExtention, UriKind.Relative);
                if (xaml.Source != null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(xaml);
                }
            }
            catch (Exception)
            {
            }
        }

        private static bool IsResourceExist(string filename)
        {
            bool result = true;
            try
            {
                ResourceDictionary xaml = new ResourceDictionary();
                // Existence is tested by actually loading the dictionary, so a missing file and
                // bad XAML both count as absent.
                xaml.Source = new Uri(ResourcePath + filename + FileExtention, UriKind.Relative);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public static string FindString(string data)
        {
            string errMsg = string.Empty;

            try
            {
                // FindResource searches the merged language dictionary. A missing key or a
                // non-string value ends in a catch, and the method returns empty.
                errMsg = (string)Application.Current.FindResource(data);
            }
            catch (System.Windows.ResourceReferenceKeyNotFoundException)
            {
            }
            catch (Exception)
            {
            }

            return errMsg;
        }
    }
}
