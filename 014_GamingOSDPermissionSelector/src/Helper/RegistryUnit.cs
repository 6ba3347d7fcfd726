/*
 * Reads and writes string values in the current user's hive and reads values from the machine
 * hive. A remembered permission is valid only when the per-user GUID copy equals the machine GUID.
 * Saving a choice copies that machine GUID into the user hive next to the numeric PermissionType.
 */
using Microsoft.Win32;
using System;

namespace GamingOSDPermissionSelector.Helper
{
    internal class RegistryUnit
    {
        private static string devNameKey = "Device Name";
        public static string hotkeyNameKey = "Hotkey Enabled";
        public static string standardModeKey = "Standard Mode";
        public static string remoteKey = "Remote Enabled";
        public static string registerKey = "MNT Online Register Enabled";

        public static string path = @"Software\PELRAVEL\GamingMonitor";
        public static string GamingOSDGUIDValueName = "GUID";
        public static string SelectedPermissionValue = "GamingOSDPermissionValue";

        public static string ThemeSettingKeyPath = @"Software\PELRAVEL\GamingMonitor\Theme";

        public enum PermissionType
        { 
            /// <summary>
            /// None is what CheckSelectedPermission returns when nothing usable is stored.
            /// </summary>
            None = 0,
            Incomplete = 1,
            Complete = 2,
        }

        public static bool TryGetKeyValue(string subKeyName, string keyName, out string keyValue)
        {
            bool result = true;
            keyValue = string.Empty;
            // A missing subkey leaves rk null and keyValue empty, which the check below turns into
            // false.
            RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKeyName);
            if (rk != null)
            {
                try
                {
                    // GetValue gives null for a missing value, so ToString throws and the catch
                    // reports false.
                    keyValue = rk.GetValue(keyName).ToString();
                }
                catch
                {
                    result = false;
                }
                finally
                {
                    // Should be close
                    rk.Close();                    
                }
            }

            // True is returned only for a non-empty value, so callers can rely on keyValue having
            // content.
            if (keyValue == string.Empty)
                result = false;

            return result;
        }

        public static bool SetKeyValue(string subKeyName, string keyName, string value)
        {
            bool result = true;
            try
            {
                // CreateSubKey opens the key, or creates it together with any missing parents.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(subKeyName))
                {
                    if (key != null)
                    {
                        key.SetValue(keyName, value);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                result = false;
            }

            return result;
        }

        public static bool CheckSelectorGUID()
        {
            string userGUIDValue = string.Empty;
            string sysGUIDValue = string.Empty;
            // Both lookups must succeed and the strings must match exactly. If the machine GUID is
            // replaced, the older user copy no longer equals it and the saved choice is ignored.
            if (TryGetKeyValue(path, GamingOSDGUIDValueName, out userGUIDValue) &&
                TryGetLMKeyValue(path, GamingOSDGUIDValueName, out sysGUIDValue) &&
                sysGUIDValue.Equals(userGUIDValue))
            {
                return true;
            }

            return false;
        }

        public static void SetSelectedPermissionGUID(PermissionType type)
        {
            string sysGUIDValue = string.Empty; 
            // Without a machine GUID nothing is saved, so the dialog shows again on the next
            // start.
            if (TryGetLMKeyValue(path, GamingOSDGUIDValueName, out sysGUIDValue))
            {
                SetKeyValue(path, GamingOSDGUIDValueName, sysGUIDValue);
                // The choice is stored as the enum number in text; for example, Complete becomes
                // "2".
                SetKeyValue(path, SelectedPermissionValue, ((int)type).ToString());
            }
        }

        public static PermissionType CheckSelectedPermission()
        {
            string selectedValue = string.Empty;
            if (TryGetKeyValue(path, SelectedPermissionValue, out selectedValue) && !string.IsNullOrEmpty(selectedValue))
            {
                // Any integer is cast, even one outside the enum: "5" gives a value that is not
                // Complete, so MainWindow launches without elevation. Non-numeric text makes
                // Convert throw to the caller.
                return (PermissionType)Convert.ToInt32(selectedValue);
            }

            return PermissionType.None;
        }

        public static bool TryGetLMKeyValue(string subKeyName, string keyName, out string keyValue)
        {
            bool result = true;
            keyValue = string.Empty;
            // Follows the same rules as TryGetKeyValue, but reads from the machine hive.
            RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKeyName);
            if (rk != null)
            {
                try
                {
                    keyValue = rk.GetValue(keyName).ToString();
                }
                catch
                {
                    result = false;
                }
                finally
                {
                    // Should be close
                    rk.Close();
                }
            }

            if (keyValue == string.Empty)
                result = false;

            return result;
        }
    }
}
