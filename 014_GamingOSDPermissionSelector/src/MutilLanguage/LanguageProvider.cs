/*
 * Caches localized strings keyed by ResourceType name. Init sets up LanguageResource and then
 * preloads every enum value, and FindString adds a missing entry before reading it.
 */
using System;
using System.Collections.Generic;

namespace GamingOSDPermissionSelector.MutilLanguage
{
    class LanguageProvider
    {
        public enum ResourceType
        {
            None,
        }

        static object lockObj = new object();
        static Dictionary<string, string> LanguageDictionary = new Dictionary<string, string>();

        public static string LanguageName
        {
            get
            {
                return LanguageResource.LanguageName;
            }
        }
        
        public static void Init()
        {
            LanguageResource.Init();

            foreach (ResourceType t in Enum.GetValues(typeof(ResourceType)))
            {
                TryAddString(t);
            }
        }

        public static string FindString(ResourceType type)
        {
            if(!TryAddString(type))
                return string.Empty;

            return LanguageDictionary[type.ToString()];
        }

        static bool TryAddString(ResourceType type)
        {
            bool result = true;
            try
            {
                // Absent keys are cached too: LanguageResource.FindString returns empty for them,
                // so the empty entry is kept and never looked up again.
                if (!LanguageDictionary.ContainsKey(type.ToString()))
                {
                    lock (lockObj)
                    {
                        LanguageDictionary.Add(type.ToString(), LanguageResource.FindString(type.ToString()));
                    }
                }
            }
            catch (Exception)
            {
                // Any failure to add makes FindString return empty rather than throw.
                result = false;
            }

            return result;
        }
    }
}
