/*
 * Persists monitor lighting settings in two stores. Scalar options such as mode, enable flags,
 * colour, LED count and device command version are string values under a current-user registry
 * key, and getters fall back to fixed defaults when a value is missing or unparsable. Per-LED
 * colours live in an XML file in roaming AppData, with one element per device command version.
 * LEDNumList is the shared in-memory copy of the current version's entries: the Load methods
 * refill it and the Save methods write it back. SyncLEDNumberListData reconciles the file with the
 * registry LED count, rebuilding the file from defaults when loading fails.
 */
using Microsoft.Win32;
using MysticLightLibrary.Command;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Xml;

namespace MysticLightLibrary
{
    public class LEDStateSetting
    {
        /// <summary>
        /// Key under HKEY_CURRENT_USER used by the private one-argument GetKeyValue and the
        /// two-argument SetKeyValue.
        /// </summary>
        static string Path = @"Software\PELRAVEL\MonitorMysticLight";
        static string EDIDPath = @"Software\PELRAVEL\MonitorMysticLight\EDID";
        static string MysticLight3Path = @"Software\PELRAVEL\MysticLight2";
        static string DragonCenterPath = @"Software\PELRAVEL\DragonCenter";
        static string LedColorKeyName = "LEDColor";
        static string LedModeKeyName = "LEDMode";
        static string LedEnableKeyName = "LEDEnable";
        static string Lednumber = "LedNumber";
        static string LedCount = "LEDCount";
        static string LedColorSelectAll = "ColorSelectAll";
        static string devNameKey = "DeviceName";
        static string devCountKey = "DeviceCount";
        static string currentdevIndexKey = "IndexOfDevice";
        static string devCommandVer = "DeviceCommandVer";
        static string DragonShieldLightEnable = "DragonShieldLightEnable";
        static string ScreenExtractorEnable = "ScreenExtractorEnable";
        public static string ReminderEnabledKey = "MNT Online Register Enabled";
        public static string EDIDKey = "EDID";
        public static string MysticLight3WorkDir = "WorkDir";
        //Led direction
        public static string LedDirectionName = "LedDirection";

        /// <summary>
        /// Holds a LEDNumList root with one child per device command version, each listing Client
        /// elements with Number and Color attributes.
        /// </summary>
        static string fileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                                            + @"\MSI\MonitorMysticLight\LEDSetting.xml";
        static Color DefaultLEDColor = Colors.Red;
        static Color NXG25DefaultLEDColor = Colors.Green;

        /// <summary>
        /// The mutex is named, so SyncLEDNumberListData calls in this process or another process
        /// sharing the name run one at a time. The other file methods do not take it.
        /// </summary>
        static System.Threading.Mutex LEDSettingFileMutex = new System.Threading.Mutex(false, "LEDSettingMutex");
        /// <summary>
        /// Maps LED number strings ("1", "2", …) to colour strings for the current command version.
        /// </summary>
        public static Dictionary<string, string> LEDNumList = new Dictionary<string, string>();
        /// <summary>
        /// SyncLEDNumberListData rebuilds the file for every value except NoError.
        /// </summary>
        public enum LEDNumListStatus : int
        {
            NoError = 0,
            LEDSettingFileNotFound,
            LEDCountNotMatch,
            XmlElementCatchError
        }

        public static Color GetDefaultColor()
        {
            return DefaultLEDColor;
        }

        /// <summary>
        /// A missing registry value reaches HexStrHelper.ToColor as an empty string, and its result
        /// is returned unchanged.
        /// </summary>
        public static bool GetSelectedColor(out Color _color)
        {
            string hexString = GetKeyValue(LedColorKeyName);
            bool bResult = HexStrHelper.ToColor(hexString, out _color);
            return bResult;
        }

        /// <summary>
        /// The mode starts as Static (1), becomes the device version's DefaultLightingMode when
        /// that version is nonzero and defined, and is then overridden by the stored value. Any
        /// failure, most often an absent value that Convert.ToInt32 rejects as an empty string,
        /// lands in the catch, which stores the fallback reached so far so later calls find it.
        /// </summary>
        public static int GetMode() //with default value
        {
            int mode = 1; //default to static

            try
            {
                string devver = GetDeviceCommandVer();
                NuvotonVer nuver = (NuvotonVer)Enum.Parse(typeof(NuvotonVer), devver, true);

                if ((nuver != NuvotonVer.None) && ((byte)nuver != 0))
                {
                    // Enum.Parse also accepts numeric strings, so a stored number can produce an
                    // undefined version; this guard keeps such values away from GetNuvCommand.
                    if (Enum.IsDefined(typeof(NuvotonVer), nuver))
                    {
                        var cmdbase = NuvotonCmdUtil.GetNuvCommand((byte)nuver);
                        mode = (byte)cmdbase.DefaultLightingMode;
                    }
                }
                mode = Convert.ToInt32(GetKeyValue(LedModeKeyName));
            }
            catch
            {
                SetMode(mode); //key empty, create it
            }

            return mode;
        }

        /// <summary>
        /// As with the other getters, an absent value comes back as an empty string that Convert
        /// rejects, so the default of enabled stands.
        /// </summary>
        public static bool GetLedEnable()
        {
            bool enable = true;
            try
            {
                enable = Convert.ToBoolean(GetKeyValue(LedEnableKeyName));
            }
            catch { }

            return enable;
        }

        public static int GetLedNum()
        {
            int num = 0;
            try
            {
                num = Convert.ToInt32(GetKeyValue(Lednumber));
            }
            catch { }

            return num;
        }

        /// <summary>
        /// This count is what LoadLEDNumList compares the file's entries against. It is 0 when
        /// unset, so any non-empty list then mismatches.
        /// </summary>
        public static int GetLedCount()
        {
            int count = 0;
            try
            {
                count = Convert.ToInt32(GetKeyValue(LedCount));
            }
            catch { }

            return count;
        }
        public static bool GetReminderEnabled()
        {
            bool enable = false;
            try
            {
                enable = Convert.ToBoolean(GetKeyValue(ReminderEnabledKey));
            }
            catch
            {
            }

            return enable;
        }
        public static string GetEDID()
        {
            string edidstr = string.Empty;
            try
            {
                edidstr = GetKeyValue(EDIDKey);
            }
            catch
            {
            }

            return edidstr;
        }

        /// <summary>
        /// Compares value names, not data, under the HKEY_LOCAL_MACHINE key case-insensitively. It
        /// returns false when the key is absent or enumeration throws.
        /// </summary>
        public static bool CheckEDID(string edidstr)
        {
            using (RegistryKey rootkey = Registry.LocalMachine.OpenSubKey(EDIDPath))
            {
                if (rootkey != null)
                {
                    try
                    {
                        string[] keynames = rootkey.GetValueNames();
                        foreach (string key in keynames)
                        {
                            if (key.ToLower().Equals(edidstr.ToLower()))
                            {
                                return true;
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the WorkDir value under the MysticLight2 key is non-empty and
        /// names an existing directory.
        /// </summary>
        public static bool CheckMysticLight3Exist(string installpath)
        {
            bool bMlightExist = false;
            string lightworkdir = RegistryHelper.GetKeyValue(MysticLight3Path, MysticLight3WorkDir);
            if ((lightworkdir != string.Empty) && Directory.Exists(lightworkdir))
            {
                installpath = MysticLight3Path;
                bMlightExist = true;
            }

            return bMlightExist;
        }

        /// <summary>
        /// Requires the stored work directory, its Mystic_Light subfolder and LEDKeep2.exe inside
        /// that subfolder to all exist.
        /// </summary>
        public static bool CheckDragonCenterExist(string installpath)
        {
            bool bExist = false;
            string lightworkdir = RegistryHelper.GetKeyValue(DragonCenterPath, MysticLight3WorkDir);
            if ((lightworkdir != string.Empty) && Directory.Exists(lightworkdir))
            {
                var LightWorkDir = lightworkdir + "\\Mystic_Light";
                if (Directory.Exists(LightWorkDir) && File.Exists(LightWorkDir + "\\LEDKeep2.exe"))
                {
                    bExist = true;
                }
            }
            return bExist;
        }

        /// <summary>
        /// A version of 0 is treated as V1. A missing file is created from defaults; a count
        /// mismatch or XML failure deletes the file and recreates it. In both cases true is
        /// returned only if the reload succeeds, so if the registry LED count differs from the
        /// version's default LEDCount, the reload mismatches again and the result is false.
        /// </summary>
        public static bool SyncLEDNumberListData()
        {
            // Blocks until the mutex is free; each return below releases it first.
            LEDSettingFileMutex.WaitOne(); //block, wait for other thread writing done..
            string devver = GetDeviceCommandVer();
            NuvotonVer nuver = (NuvotonVer)Enum.Parse(typeof(NuvotonVer), devver, true);
            if ((byte)nuver == 0) //not defined
            {
                nuver = NuvotonVer.V1;
            }
            try
            {
                LEDNumListStatus status = TryLoadLEDNumList(nuver);
                switch (status)
                {
                    case LEDNumListStatus.LEDSettingFileNotFound: //recreate file
                        CreateDefaultLEDColorSetting();
                        if (LoadLEDNumList(nuver.ToString()) == LEDNumListStatus.NoError)
                        {
                            LEDSettingFileMutex.ReleaseMutex();
                            return true;
                        }
                        break;
                    case LEDNumListStatus.LEDCountNotMatch:
                    case LEDNumListStatus.XmlElementCatchError:
                        // The file must be deleted first because CreateDefaultLEDColorSetting
                        // writes nothing when the file already exists.
                        if (File.Exists(fileName))
                            File.Delete(fileName);
                        CreateDefaultLEDColorSetting();
                        if (LoadLEDNumList(nuver.ToString()) == LEDNumListStatus.NoError)
                        {
                            LEDSettingFileMutex.ReleaseMutex();
                            return true;
                        }
                        break;
                    case LEDNumListStatus.NoError:
                        LEDSettingFileMutex.ReleaseMutex();
                        return true;
                } //switch..
            }
            catch { }
            LEDSettingFileMutex.ReleaseMutex();
            return false;
        }

        /// <summary>
        /// Needed because LoadLEDNumList alone reports NoError for a missing file.
        /// </summary>
        private static LEDNumListStatus TryLoadLEDNumList(NuvotonVer devVer)
        {
            if (File.Exists(fileName))
            {
                return LoadLEDNumList(devVer.ToString());
            }
            return LEDNumListStatus.LEDSettingFileNotFound;
        }

        /// <summary>
        /// create ledsetting.xml with specific LEDCount value,and LEDNumber color set with default color
        /// </summary>
        public static void CreateDefaultLEDColorSetting()
        {
            Dictionary<string, string> ledNumberList = new Dictionary<string, string>();
            // Nothing is written when the file exists. Otherwise one element is written per
            // version except None, listing LEDs 1..LEDCount with that version's default colour;
            // for example, LEDCount 3 gives Client entries numbered "1", "2" and "3".
            if (!File.Exists(fileName))
            {
                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MSI\MonitorMysticLight\"))
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\MSI\MonitorMysticLight\");

                XmlDocument xml = new XmlDocument();
                XmlElement xmlroot = xml.CreateElement("LEDNumList");
                xml.AppendChild(xmlroot);

                foreach (NuvotonVer nuver in Enum.GetValues(typeof(NuvotonVer)))
                {
                    if (nuver != NuvotonVer.None)
                    {
                        // The dictionary is reused across versions, so it is emptied before each
                        // version's entries are added.
                        if (ledNumberList.Count > 0)
                            ledNumberList.Clear();
                        var cmdbase = NuvotonCmdUtil.GetNuvCommand((byte)nuver);

                        for (int idx = 1; idx < cmdbase.LEDCount + 1; idx++)
                        {
                            ledNumberList.Add(idx.ToString(), cmdbase.DefaultColor.ToString());
                        }
                        XmlElement xmlele = xml.CreateElement(nuver.ToString());
                        xmlroot.AppendChild(xmlele);
                        foreach (KeyValuePair<string, string> item in ledNumberList)
                        {
                            XmlElement xmlclient = xml.CreateElement("Client");
                            xmlclient.SetAttribute("Number", item.Key);
                            xmlclient.SetAttribute("Color", item.Value);
                            xmlele.AppendChild(xmlclient);
                        }
                    }
                }
                xml.Save(fileName);
            }
        }

        /// <summary>
        /// Fills LEDNumList from the named version element. A missing root or element causes a
        /// NullReferenceException, and a repeated Number makes Dictionary.Add throw; both return
        /// XmlElementCatchError. A missing file returns NoError and leaves the list untouched.
        /// </summary>
        private static LEDNumListStatus LoadLEDNumList(string element)
        {

            try
            {
                if (File.Exists(fileName))
                {
                    XmlDocument xml = new XmlDocument();
                    // With no resolver, loading does not fetch external resources the XML refers
                    // to.
                    xml.XmlResolver = null;
                    xml.Load(fileName);
                    XmlElement xmlroot = (XmlElement)xml.SelectSingleNode("LEDNumList");
                    XmlElement xmlclients = (XmlElement)xmlroot.SelectSingleNode(element);
                    if (LEDNumList.Count > 0)
                        LEDNumList.Clear();

                    foreach (XmlElement xe2 in xmlclients.ChildNodes)
                    {
                        LEDNumList.Add(xe2.GetAttribute("Number"), xe2.GetAttribute("Color"));
                    }

                    // For example, 8 entries against a registry count of 10 returns
                    // LEDCountNotMatch, and LEDNumList still holds the 8 loaded entries.
                    if (LEDNumList.Count != GetLedCount())
                        return LEDNumListStatus.LEDCountNotMatch;
                }
            }
            catch
            {
                return LEDNumListStatus.XmlElementCatchError;
            }
            return LEDNumListStatus.NoError;
        }

        public static MonitorType CheckMonitorType()
        {
            string devver = GetDeviceCommandVer();
            var nuver = (NuvotonVer)Enum.Parse(typeof(NuvotonVer), devver, true);
            return NuvotonCmdUtil.GetNuvCommand((byte)nuver).GetMonitorType();
        }

        /// <summary>
        /// Acts only when the file exists and the list is already loaded. It rebuilds the list in
        /// memory from the version's defaults, then overwrites that version's element in the file.
        /// </summary>
        public static void RestoreDefaultColor()
        {
            string devver = GetDeviceCommandVer();
            var nuver = (NuvotonVer)Enum.Parse(typeof(NuvotonVer), devver, true);
            if (File.Exists(fileName) && (LEDNumList.Count > 0))
            {
                LEDNumList.Clear();
                var cmdbase = NuvotonCmdUtil.GetNuvCommand((byte)nuver);
                for (int idx = 1; idx < cmdbase.LEDCount + 1; idx++)
                {
                    LEDNumList.Add(idx.ToString(), cmdbase.DefaultColor.ToString());
                }

                SaveLEDNumList(nuver.ToString());
            }
        }

        public static void SetDefaultColor(Color defcolor)
        {
            DefaultLEDColor = defcolor;
        }

        public static void SetSelectedColor(Color _color)
        {
            string hexString = HexStrHelper.ToHex(_color);
            SetKeyValue(LedColorKeyName, hexString);
        }

        public static void SetMode(int mode)
        {
            SetKeyValue(LedModeKeyName, mode.ToString());
        }

        public static void SetLedEnable(bool isEnable)
        {
            SetKeyValue(LedEnableKeyName, isEnable.ToString());
        }

        public static void SetLedNumber(string num)
        {
            SetKeyValue(Lednumber, num);
        }

        public static void SetLedCount(int count)
        {
            SetKeyValue(LedCount, count.ToString());
        }

        public static void SetCurrentDeviceIndex(int devindex)
        {
            SetKeyValue(currentdevIndexKey, devindex.ToString());
        }

        /// <summary>
        /// When the file exists, only the current version's element is rewritten. Otherwise a new
        /// file is built that contains just that one element.
        /// </summary>
        public static void SaveLEDNumList()
        {
            if (File.Exists(fileName))
            {
                SaveLEDNumList(GetDeviceCommandVer());
                return;
            }
            XmlDocument xml = new XmlDocument();
            XmlElement xmlroot = xml.CreateElement("LEDNumList");
            xml.AppendChild(xmlroot);
            XmlElement xmlele = xml.CreateElement(GetDeviceCommandVer());
            xmlroot.AppendChild(xmlele);
            foreach (KeyValuePair<string, string> item in LEDNumList)
            {
                XmlElement xmlclient = xml.CreateElement("Client");
                xmlclient.SetAttribute("Number", item.Key);
                xmlclient.SetAttribute("Color", item.Value);
                xmlele.AppendChild(xmlclient);
            }
            xml.Save(fileName);
        }

        /// <summary>
        /// Loads the file, empties the named element and appends one Client per LEDNumList entry.
        /// Without a file nothing happens; a missing element throws to the caller.
        /// </summary>
        public static void SaveLEDNumList(string element)
        {
            if (File.Exists(fileName))
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(fileName);
                XmlElement xmlroot = (XmlElement)xml.SelectSingleNode("LEDNumList");
                XmlElement xmlclients = (XmlElement)xmlroot.SelectSingleNode(element);
                // RemoveAll drops the element's children and attributes, so old entries are gone
                // before the list is written.
                xmlclients.RemoveAll();
                foreach (KeyValuePair<string, string> item in LEDNumList)
                {
                    XmlElement xmlclient = xml.CreateElement("Client");
                    xmlclient.SetAttribute("Number", item.Key);
                    xmlclient.SetAttribute("Color", item.Value);
                    xmlclients.AppendChild(xmlclient);
                }
                xml.Save(fileName);
            }
        }

        /// <summary>
        /// Unlike the private overload, this has no catch and skips the LED count check. A
        /// malformed file or missing element throws to the caller, and a duplicate Number throws
        /// after the list has been cleared.
        /// </summary>
        public static void LoadLEDNumList()
        {
            if (File.Exists(fileName))
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(fileName);
                XmlElement xmlroot = (XmlElement)xml.SelectSingleNode("LEDNumList");
                if (LEDNumList.Count > 0)
                    LEDNumList.Clear();
                foreach (XmlElement xe2 in xmlroot.SelectSingleNode(GetDeviceCommandVer()).ChildNodes)
                {
                    LEDNumList.Add(xe2.GetAttribute("Number"), xe2.GetAttribute("Color"));
                }
            }
        }

        public static void SetDeviceName(string devName)
        {
            SetKeyValue(devNameKey, devName);
        }

        public static void SetDeviceCount(string devcount)
        {
            SetKeyValue(devCountKey, devcount);
        }

        public static void SetDeviceCommandVer(string ver)
        {
            SetKeyValue(devCommandVer, ver);
        }

        public static void SetDragonShieldLightEnable(bool isEnable)
        {
            SetKeyValue(DragonShieldLightEnable, isEnable.ToString());
        }

        public static void SetScreenExtractorEnable(bool isEnable)
        {
            SetKeyValue(ScreenExtractorEnable, isEnable.ToString());
        }

        public static void SetReminderEnabled(bool isEnable)
        {
            SetKeyValue(ReminderEnabledKey, isEnable.ToString());
        }

        /// <summary>
        /// The EDID string is stored as the value name with empty data, the same shape that
        /// CheckEDID matches on.
        /// </summary>
        public static void SetEDID(string edidstr)
        {
            RegistryHelper.SetKeyValue(EDIDPath, edidstr, string.Empty);
        }

        public static void SetColorSelectAll(bool isAll)
        {
            SetKeyValue(LedColorSelectAll, isAll.ToString());
        }

        public static string GetDeviceName()
        {
            string devName = RegistryHelper.GetKeyValue(Path, devNameKey);
            return devName;
        }

        public static string GetDeviceCount()
        {
            string devcount = RegistryHelper.GetKeyValue(Path, devCountKey);
            return devcount;
        }

        public static string GetCurrentDeviceIndex()
        {
            string devIndex = RegistryHelper.GetKeyValue(Path, currentdevIndexKey);
            return devIndex;
        }

        /// <summary>
        /// Returns V1 when the value is missing or not a NuvotonVer name; this parse is
        /// case-sensitive. Numeric strings also parse, so an undefined number comes back as its
        /// digits.
        /// </summary>
        public static string GetDeviceCommandVer()
        {
            NuvotonVer ver = NuvotonVer.V1; //default to 1

            try
            {
                ver = (NuvotonVer)Enum.Parse(typeof(NuvotonVer), GetKeyValue(devCommandVer));
            }
            catch { }

            return ver.ToString();
        }

        public static bool GetDragonShieldLightEnable()
        {
            bool enable = true; //default to enable

            try
            {
                enable = Convert.ToBoolean(GetKeyValue(DragonShieldLightEnable));
            }
            catch { }

            return enable;
        }

        public static bool GetScreenExtractorEnable()
        {
            bool enable = false; //default to disable

            try
            {
                enable = Convert.ToBoolean(GetKeyValue(ScreenExtractorEnable));
            }
            catch { }

            return enable;
        }

        public static bool GetColorSelectAll()
        {
            bool isAll = true; //default to select all for start up

            try
            {
                isAll = Convert.ToBoolean(GetKeyValue(LedColorSelectAll));
            }
            catch { }

            return isAll;
        }

        public static void SetLedDirection(int direction)
        {
            try
            {
                SetKeyValue(LedDirectionName, direction.ToString());
            }
            catch
            { }
        }

        public static int GetLedDirection()
        {
            int direction = 0;
            try
            {
                direction = Convert.ToInt32(GetKeyValue(LedDirectionName));
            }
            catch { }
            return direction;
        }

        /// <summary>
        /// Writes under Path through RegistryHelper and discards its bool result, so a failed write
        /// goes unnoticed here.
        /// </summary>
        private static void SetKeyValue(string keyName, string value)
        {
            RegistryHelper.SetKeyValue(Path, keyName, value);
        }

        private static bool SetKeyValue(string subKeyName, string keyName, string value)
        {
            bool bResult = true;
            try
            {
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

        /// <summary>
        /// A missing key leaves the result empty. A missing value makes GetValue return null, so
        /// ToString throws and the catch also leaves it empty; this is why getters parse an empty
        /// string on first run.
        /// </summary>
        private static string GetKeyValue(string keyName)
        {
            string value = string.Empty;
            using (RegistryKey keypath = Registry.CurrentUser.OpenSubKey(Path))
            {
                if (keypath != null)
                {
                    try
                    {
                        value = keypath.GetValue(keyName).ToString();
                    }
                    catch { }
                }
            }

            return value;
        }

        /// <summary>
        /// Behaves like the overload above but reads from any given path under HKEY_CURRENT_USER.
        /// </summary>
        private static string GetKeyValue(string keyName, string path)
        {
            string value = string.Empty;
            using (RegistryKey keypath = Registry.CurrentUser.OpenSubKey(path))
            {
                if (keypath != null)
                {
                    try
                    {
                        value = keypath.GetValue(keyName).ToString();
                    }
                    catch { }
                }
            }

            return value;
        }
    }
}
