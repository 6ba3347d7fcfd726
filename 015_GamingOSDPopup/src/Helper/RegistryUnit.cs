/*
 * Reads and writes string values under the current user's registry hive and reads values from the
 * local machine hive. A GUID value links the two hives: CheckSelectorGUID reports whether both
 * hold the same GUID, and SetSelectedPermissionGUID copies the machine GUID into the current
 * user's key together with the chosen permission number.
 */
using Microsoft.Win32;
using System;

namespace GamingOSDPopup.Helper
{
    public class RegistryUnit
    {
        #region
        public static bool TryGetKeyValue(string subKeyName, string keyName, out string keyValue)
        {
            bool result = true;
            // Every failure is reported through the return value: a missing subkey leaves keyValue
            // empty, and a missing value makes ToString throw on null, which is caught.
            keyValue = string.Empty;

            using (RegistryKey currentUser = Registry.CurrentUser.OpenSubKey(subKeyName))
            {
                if (currentUser != null)
                {
                    try
                    {
                        keyValue = currentUser.GetValue(keyName).ToString();
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }

            // An empty stored string also counts as a failure, so a true result always means
            // keyValue is non-empty.
            if (keyValue == string.Empty) result = false;

            return result;
        }

        public static bool SetKeyValue(string subKeyName, string keyName, string value)
        {
            bool result = true;

            try
            {
                // CreateSubKey opens the key or creates it along with any missing parents, so
                // writes succeed on a first run, and exceptions are printed and reported as false.
                using (RegistryKey currentUser = Registry.CurrentUser.CreateSubKey(subKeyName))
                {
                    if (currentUser != null)
                    {
                        currentUser.SetValue(keyName, value);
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
        #endregion

        #region
        private static string devNameKey = "Device Name";
        public static string hotkeyNameKey = "Hotkey Enabled";
        public static string standardModeKey = "Standard Mode";
        public static string remoteKey = "Remote Enabled";
        public static string registerKey = "MNT Online Register Enabled";
        public enum PermissionType
        {
            None = 0,
            Incomplete = 1,
            Complete = 2
        }


        public static string path = "Software\\PELRAVEL\\GamingMonitor";
        public static string GamingOSDGUIDValueName = "GUID";
        public static string SelectedPermissionValue = "GamingOSDPermissionValue";
        public static string ThemeSettingKeyPath = "Software\\PELRAVEL\\GamingMonitor\\Theme";

        public static bool CheckSelectorGUID()
        {
            string hkcuValue = string.Empty;
            string hklmValue = string.Empty;

            // True only when both hives hold a non-empty GUID and the two strings are equal, and a
            // missing value in either hive gives false.
            if (TryGetKeyValue(path, GamingOSDGUIDValueName, out hkcuValue) && TryGetLMKeyValue(path, GamingOSDGUIDValueName, out hklmValue) && hklmValue.Equals(hkcuValue))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void SetSelectedPermissionGUID(PermissionType type)
        {
            string value = string.Empty;

            // Nothing is written unless the machine hive has a GUID, and for
            // PermissionType.Complete the stored permission text is "2".
            if (TryGetLMKeyValue(path, GamingOSDGUIDValueName, out value))
            {
                SetKeyValue(path, GamingOSDGUIDValueName, value);
                SetKeyValue(path, SelectedPermissionValue, ((int)type).ToString());
            }
        }

        public static PermissionType CheckSelectedPermission()
        {
            string selectedPermisionValue = string.Empty;

            if (TryGetKeyValue(path, SelectedPermissionValue, out selectedPermisionValue) && !string.IsNullOrEmpty(selectedPermisionValue))
            {
                // A numeric value outside 0 to 2 casts to an unnamed PermissionType, and
                // non-numeric text makes Convert.ToInt32 throw FormatException, which is not
                // caught here.
                return (PermissionType)Convert.ToInt32(selectedPermisionValue);
            }
            else
            {
                return PermissionType.None;
            }
        }

        public static bool TryGetLMKeyValue(string subKeyName, string keyName, out string keyValue)
        {
            bool result = true;
            keyValue = string.Empty;

            // Follows the same rules as TryGetKeyValue, but reads the local machine hive and opens
            // the key read-only.
            using (RegistryKey hklm = Registry.LocalMachine.OpenSubKey(subKeyName))
            {
                if (hklm != null)
                {
                    try
                    {
                        keyValue = hklm.GetValue(keyName).ToString();
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }

            if (keyValue == string.Empty) result = false;

            return result;
        }
        #endregion
    }
}
