/*
 * Picks the UI language, merges its XAML string dictionary into the application resources, and
 * answers string lookups from them. Init tries the full culture name (e.g. zh-TW), then the
 * two-letter code (zh), then "en". A name counts as present if setting a dictionary Source to that
 * file does not throw. FindString needs Init to have run first.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace OSDPopupHandler.MutilLanguage
{
    internal class LanguageResource
    {
        public static string LanguageName { get; private set; }

        public const string DefaultLanguageName = "en";
        private const string FileExtention = ".xaml";
        private const string ResourcePath = "Resources\\Language\\";

        public static void Init()
        {
            System.Globalization.CultureInfo currentCulture = System.Globalization.CultureInfo.CurrentCulture;
            LanguageName = currentCulture.Name;

            if (IsResourceExist(LanguageName) == false)
            {
                LanguageName = currentCulture.TwoLetterISOLanguageName;
                if (IsResourceExist(LanguageName) == false)
                {
                    LanguageName = DefaultLanguageName;
                }
            }

            ResourceDictionary languageDictionary = new ResourceDictionary();
            // If the chosen file still fails to load, the catch leaves no language dictionary
            // merged, and every later FindString returns empty.
            try
            {
                languageDictionary.Source = new Uri(ResourcePath + LanguageName + FileExtention, UriKind.Relative);
                if (languageDictionary.Source != null)
                {
                    App.Current.Resources.MergedDictionaries.Add(languageDictionary);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the whole file only to test it and then discards it, so the chosen file is read
        /// twice during Init.
        /// </summary>
        private static bool IsResourceExist(string filename)
        {
            bool bExist = true;

            try
            {
                ResourceDictionary languageDictionary = new ResourceDictionary();
                languageDictionary.Source = new Uri(ResourcePath + filename + FileExtention, UriKind.Relative);
            }
            catch
            {
                bExist = false;
            }

            return bExist;
        }

        public static string FindString(string data)
        {
            string strOut = string.Empty;

            try
            {
                // A missing key throws ResourceReferenceKeyNotFoundException, and a non-string
                // resource fails the cast; both end in the catches and leave the empty string.
                strOut = (string)App.Current.FindResource(data);
            }
            catch (ResourceReferenceKeyNotFoundException)
            {
            }
            catch (Exception)
            {
            }

            return strOut;
        }
    }
}
