/*
 * Reads, writes and deletes values under subkeys of the current user's registry hive, reporting
 * success as a bool instead of throwing. The public static strings name the subkeys and value
 * names that the host passes in. The writers and the delete open the subkey with CreateSubKey, so
 * a missing subkey is created even when deleting.
 */
using Microsoft.Win32;

namespace GamingOSDLiteLibrary.Helper
{
    public class RegistryUnit
    {
        public static string ControlPanelPath = @"Control Panel\Desktop";
        public static string DPIKey = "LogPixels";
        public static string AllowCustomDPIKey = "Win8DpiScaling";
        public static string LiteLinkAppPath = @"Software\PELRAVEL\PELRAVELDisplayKit";

        /// <summary>
        /// Returns false, with keyValue left as string.Empty, when the subkey or value is missing
        /// or the stored text is empty.
        /// </summary>
        public static bool TryGetKeyValue(string subKeyName, string keyName, out string keyValue)
        {
            bool result = true;
            keyValue = string.Empty;
            // OpenSubKey opens the key read-only and returns null for a missing subkey, which
            // skips straight to the empty check.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(subKeyName))
            {
                if (key != null)
                {
                    try
                    {
                        // GetValue returns null for a missing value, so ToString throws and the
                        // catch clears result.
                        keyValue = key.GetValue(keyName).ToString();
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }

            // Also covers a missing subkey, where result was never cleared, and a value stored as
            // an empty string.
            if (keyValue == string.Empty)
            {
                result = false;
            }

            return result;
        }

        public static bool SetKeyValue(string subKeyName, string keyName, int value)
        {
            bool result = true;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(subKeyName))
                {
                    if (key != null)
                    {
                        // An int is stored as a DWORD value, replacing any existing value of that
                        // name.
                        key.SetValue(keyName, value);
                    }
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        public static bool SetStringKeyValue(string subKeyName, string keyName, string value)
        {
            bool result = true;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(subKeyName))
                {
                    if (key != null)
                    {
                        key.SetValue(keyName, value);
                    }
                }
            }
            catch 
            {
                result = false;
            }
            return result;
        }
        public static bool DeleteStringKeyValue(string subKeyName, string keyName)
        {
            bool result = true;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(subKeyName))
                {
                    if (key != null)
                    {
                        // DeleteValue throws when the value does not exist, so deleting an absent
                        // value returns false.
                        key.DeleteValue(keyName);
                    }
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }
}
