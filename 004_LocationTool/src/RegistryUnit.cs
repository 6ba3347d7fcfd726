/*
 * Writes a string value under a fixed subkey of HKEY_LOCAL_MACHINE, creating the subkey if it is
 * absent, and reports success as a boolean.
 */
using System;
using Microsoft.Win32;

namespace LocationTool
{
    class RegistryUnit
    {        
        private static string path = @"Software\PELRAVEL\GamingMonitor";
        private static string keyName = "Location";

        public static bool SetKeyValue(string value)
        {
            bool result = true;
            try
            {
                using (RegistryKey subKey = Registry.LocalMachine.CreateSubKey(path))
                {
                    // A null subkey skips the write but still returns true.
                    if (subKey != null)
                    {
                        subKey.SetValue(keyName, value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is printed and swallowed, so callers only see false.
                Console.WriteLine(ex.Message);
                result = false;
            }
            return result;
        }

    }
}
