/*
 * Reads a named value under a subkey of HKEY_CURRENT_USER as a string, and returns whether a
 * non-empty value was found.
 */
using Microsoft.Win32;

namespace OSDPopupHandler.Helper
{
    internal class RegisterUnit
    {
        public static string ThemeSettingKeyPath = @"Software\PELRAVEL\GamingMonitor\Theme";

        public static bool TryGetKeyValue(string subKeyName, string keyName, out string keyValue)
        {
            bool bRet = true;
            keyValue = string.Empty;
            using (RegistryKey rkSub = Registry.CurrentUser.OpenSubKey(subKeyName))
            {
                if (rkSub != null)
                {
                    try
                    {
                        // A missing value makes GetValue return null, so ToString throws and the
                        // catch records failure; a DWORD value of 1 comes back as "1".
                        keyValue = rkSub.GetValue(keyName).ToString();
                    }
                    catch
                    {
                        bRet = false;
                    }
                }
            }

            // This also covers an absent subkey, where OpenSubKey returns null and keyValue stays
            // empty.
            if (keyValue == string.Empty)
            {
                bRet = false;
            }

            return bRet;            
        }
    }
}
