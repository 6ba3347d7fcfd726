/*
 * Reads and writes string values under HKEY_CURRENT_USER. Both methods catch exceptions and report
 * failure only as an empty string or false.
 */
using Microsoft.Win32;

namespace MysticLightLibrary
{
    class RegistryHelper
    {
        public static string GetKeyValue(string path, string keyName)
        {
            string value = string.Empty;
            try
            {
                using (RegistryKey keypath = Registry.CurrentUser.OpenSubKey(path))
                {
                    if (keypath != null)
                    {
                        // GetValue returns null for a missing value name, so ToString throws and
                        // the catch leaves the result empty.
                        value = keypath.GetValue(keyName).ToString();
                    }
                }
            }
            catch
            {
            }

            return value;
        }

        public static bool SetKeyValue(string subKeyName, string keyName, string value)
        {
            bool bResult = true;
            try
            {
                // CreateSubKey opens the key or creates it along with any missing parents, so a
                // write needs no prior setup.
                using (RegistryKey keypath = Registry.CurrentUser.CreateSubKey(subKeyName))
                {
                    if (keypath != null)
                    {
                        keypath.SetValue(keyName, value);
                    }
                }
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }
    }
}
