/*
 * Caches localized strings by ResourceType name, reading each one once from the application
 * resources that LanguageResource.Init merged in. Init must run first, because it picks the
 * language file and then fills the cache for every enum value.
 */
using System;
using System.Collections.Generic;

namespace GamingOSDPopup.MutilLanguage
{
    internal class LanguageProvider
    {
        #region +Public Property+
        public static string LanguageName
        {
            get
            {
                return LanguageResource.LanguageName;
            }
        }

        #endregion

        #region +Public Function+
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
            if (!TryAddString(type))
            {
                return string.Empty;
            }

            // Reached only after TryAddString succeeded, so the key is present, and a string
            // missing from the resources is cached as empty.
            return LanguageDictionary[type.ToString()];
        }

        public enum ResourceType
        {
            None = 0,
        }
        #endregion

        #region +Private Function+
        private static bool TryAddString(ResourceType type)
        {
            bool result = true;

            try
            {
                if (!LanguageDictionary.ContainsKey(type.ToString()))
                {
                    // The lock serializes writes to the shared dictionary, and any exception from
                    // the add makes TryAddString report false, so FindString returns empty.
                    lock (lockObj)
                    {
                        LanguageDictionary.Add(type.ToString(), LanguageResource.FindString(type.ToString()));

                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }
        #endregion

        #region +Private Property+   
        private static object lockObj = new object();
        private static Dictionary<string, string> LanguageDictionary = new Dictionary<string, string>();
        #endregion
    }
}
