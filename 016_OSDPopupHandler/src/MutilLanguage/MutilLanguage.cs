using System;
using System.Collections.Generic;
using System.Windows;

namespace OSDPopupHandler.MutilLanguage
{
    internal class LanguageProvider
    {
        public enum ResourceType : int
        {
            None,
            PopupTitle,
            ShortTIme,
            LongTime,
            PanelUsingOver4Hours,
            PanelUsingOver1500Hours,
            ForPanelQuality,

            ShortTimeAuto,
            LongTimeAuto,
            ShortTimeNotComplete,
            LongTimeNotComplete,
            IfNeedsLater,
            PressButtonToDo,
        }

        private static Object lockObj = new Object();
        private static Dictionary<string, string> LanguageDictionary = new Dictionary<string, string>();
        public static string LanguageName {
            get {
                return LanguageResource.LanguageName;
            }
        }

        public static void Init()
        {
            LanguageResource.Init();

            foreach (ResourceType type in Enum.GetValues(typeof(ResourceType)))
            {
                TryAddString(type);
            }
        }

        public static string FindString(ResourceType type)
        {
            if (TryAddString(type) == false)
            {
                return string.Empty;
            }
            return LanguageDictionary[type.ToString()];
        }

        // private
        private static bool TryAddString(ResourceType type)
        {
            bool bRet = true;

            try
            {
                if (LanguageDictionary.ContainsKey(type.ToString()) == false)
                {
                    lock(lockObj)
                    {
                        LanguageDictionary[type.ToString()] = LanguageResource.FindString(type.ToString());
                    }
                }
            }
            catch
            {
                bRet = false;
            }

            return bRet;
        }
    }
}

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
