/*
 * Caches localized strings, keyed by ResourceType name, in front of LanguageResource. Init must
 * run first: it merges the chosen language file into the app resources and then fills the cache
 * for each enum member. A later lookup of an uncached key goes to LanguageResource. Once stored, a
 * value (empty included) is never reloaded, so calling Init again does not refresh existing
 * entries.
 */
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
            // TryAddString has just stored this key or found it already present, so the indexer
            // finds it.
            return LanguageDictionary[type.ToString()];
        }

        // private
        private static bool TryAddString(ResourceType type)
        {
            bool bRet = true;

            try
            {
                // Writes through the indexer rather than Add, so if two callers both pass this
                // check, the later write overwrites the key instead of throwing.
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
                // Only reached if the dictionary access itself throws, because
                // LanguageResource.FindString already turns lookup failures into an empty string.
                bRet = false;
            }

            return bRet;
        }
    }
}
