/*
 * Chooses a language file for the current culture, merges it into the application resources, and
 * then serves string lookups from them. Init tries the full culture name, then its two-letter
 * language, then English, and it probes each file by loading it.
 */
using System;
using System.Globalization;
using System.Windows;

namespace GamingOSDPopup.MutilLanguage
{
    /// <summary>
    /// 载入语言档案资源类别
    /// </summary>
    class LanguageResource
    {
        public const string DefaultLanguageName = "en";

        #region +Private Property+
        private const string FileExtention = ".xaml";
        private const string ResourcePath = "Resources\\Language\\";
        #endregion

        #region + Public Property +

        public static string LanguageName { get; private set; }

        #endregion

        #region +Public Function+
        public static void Init()
        {
            CultureInfo nowCulture = CultureInfo.CurrentCulture;
            LanguageName = nowCulture.Name;

            // For example, with culture zh-TW it tries zh-TW.xaml, then zh.xaml, then falls back
            // to en without checking that file.
            if (!IsResourceExist(LanguageName))
            {
                LanguageName = nowCulture.TwoLetterISOLanguageName;
                if (!IsResourceExist(LanguageName))
                {
                    LanguageName = DefaultLanguageName;
                }
            }

            ResourceDictionary rd = new ResourceDictionary();

            try
            {
                // The relative path resolves against the application, as in
                // Resources\Language\en.xaml, and a load failure is swallowed, which leaves no
                // language strings merged.
                rd.Source = new Uri(ResourcePath + LanguageName + FileExtention, UriKind.Relative);
                if (rd.Source != null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(rd);
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 检查是否具有该档案资源
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static bool IsResourceExist(string filename)
        {
            bool isExist = true;

            try
            {
                ResourceDictionary rd = new ResourceDictionary();
                // Setting Source loads the file at once, so a missing file throws here and the
                // method returns false, and the loaded dictionary is discarded.
                rd.Source = new Uri(ResourcePath + filename + FileExtention, UriKind.Relative);
            }
            catch (Exception)
            {
                isExist = false;
            }

            return isExist;
        }

        /// <summary>
        /// 返回对应的字串
        /// </summary>
        /// <param name="data">查找的Key值</param>
        /// <returns>查到的字串</returns>
        public static string FindString(string data)
        {
            string result = string.Empty;

            try
            {
                // A missing key or a resource that is not a string throws and is caught, so the
                // result stays empty.
                result = (string)Application.Current.FindResource(data);
            }
            catch (ResourceReferenceKeyNotFoundException)
            {
            }
            catch (Exception)
            {
            }
            return result;
        }
        #endregion
    }
}
