/*
 * Reads, lists and changes Windows display modes through Win32 interop, keyed by the friendly
 * monitor names that DisplayUtil.Query maps to adapter device names. Each setter first reads the
 * current mode, stores the friendly name and that mode in static fields, and then applies the
 * changed copy through ChangeDisplaySetting. ChangeDisplaySetting records the device it touched,
 * which SaveDisplaySetting reads later. RestoreDisplaySetting applies the stored mode back, so it
 * only has an effect after one of the setters has run. The list methods walk every mode of every
 * adapter through GetModesEnumerator and keep the entries whose device and current-mode fields
 * match.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GamingOSDLiteLibrary.Properties;
using GamingOSDLiteLibrary.Helper;

namespace GamingOSDLiteLibrary.Display
{
    public static class DisplayManager
    {
        #region Fields
        /// <summary>
        /// Orientation value captured by RotateDisplay or SaveDisplaySetting and written back by
        /// RestoreDisplaySetting; its parity decides whether width and height get swapped on
        /// restore.
        /// </summary>
        private static int PreviousRotateMode = 0;
        /// <summary>
        /// Set by ChangeDisplaySetting to the device it last changed; until a change has been made
        /// it stays empty, and SaveDisplaySetting reads whatever it holds.
        /// </summary>
        private static string CurrentDevName = string.Empty;
        /// <summary>
        /// Mode captured just before a change, so RestoreDisplaySetting can apply it again.
        /// </summary>
        private static SafeNativeMethods.DEVMODE PreviousMode;
        private static string PreviousFriendlyName;

        /// <summary>
        /// These values mirror the Win32 constants of the same names: the current-settings mode
        /// index, the ChangeDisplaySettingsEx flags, the DEVMODE field bits and the FormatMessage
        /// options.
        /// </summary>
        private const int EnumCurrentSettings = -1;
        private const uint CdsUpdateRegistry = 0x00000001;
        private const uint CdsGlobal = 0x00000008;
        private const uint DmPelsWidth = 0x00080000;
        private const uint DmPelsHeight = 0x00100000;
        private const uint FormatMessageAllocateBuffer = 0x00000100;
        private const uint FormatMessageIgnoreInserts = 0x00000200;
        private const uint FormatMessageFromSystem = 0x00001000;

        private static Dictionary<int, string> DisplaySwitchDictionary = new Dictionary<int, string>()
        {
            { 0, "/internal" },
            { 1, "/clone" },
            { 2, "/extend" },
            { 3, "/external" }
        };
        #endregion

        /// <summary>
        /// Even values are landscape orientations and odd values are portrait ones; every width and
        /// height swap in this class tests that parity.
        /// </summary>
        public enum RotateMode : uint
        {
            Landscape = 0,
            Portrait = 1,
            LandscapeFlipped = 2,
            PortraitFlipped = 3,
        }

        #region DPI Setting
        /// <summary>
        /// Raised with null sender and arguments after a setter has called ChangeDisplaySetting,
        /// whether or not that call failed; setters that return early because nothing changed do
        /// not raise it.
        /// </summary>
        public static event EventHandler OnSet;

        private const double baseDPI = 96;
        /// <summary>
        /// Scale step last written or read, with 0 to 4 as the range CheckDPI accepts; -1 means
        /// none is known yet, so the first SetDPI call always writes.
        /// </summary>
        public static int lastDPI = -1;

        /// <summary>
        /// Converts a scale step into a DPI value in quarter steps above 96 and writes it to the
        /// registry. Step 2, for example, gives 96 * 1.5 = 144; repeating the last step writes
        /// nothing.
        /// </summary>
        public static void SetDPI(int dpi)
        {
            if ((dpi != lastDPI))
            {
                int NewDpi = (int)(baseDPI * (1.0 + 0.25 * dpi));
                RegistryUnit.SetKeyValue(RegistryUnit.ControlPanelPath, RegistryUnit.DPIKey, NewDpi);
                lastDPI = dpi;
            }
        }

        public static int CheckDPI()
        {
            string DpiKeyVal = string.Empty;
            RegistryUnit.TryGetKeyValue(RegistryUnit.ControlPanelPath, RegistryUnit.DPIKey, out DpiKeyVal);
            if (!String.IsNullOrEmpty(DpiKeyVal))
            {
                int dpi = (int)((Convert.ToDouble(DpiKeyVal) / baseDPI - 1) / 0.25);
                if ((dpi >= 0) && (dpi < 5))
                {
                    lastDPI = dpi;
                    return dpi;
                }
            }
            return 0;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Captures the current mode of the device named by CurrentDevName, so it reads the device
        /// of the most recent ChangeDisplaySetting call.
        /// </summary>
        public static void SaveDisplaySetting()
        {
            PreviousMode = GetDisplaySettingsWithDevName(CurrentDevName);
            PreviousRotateMode = (int)PreviousMode.dmDisplayOrientation;
        }
        /// <summary>
        /// Reapplies PreviousMode to the device of PreviousFriendlyName. It returns the error text
        /// from ChangeDisplaySetting, or null on success.
        /// </summary>
        public static string RestoreDisplaySetting()
        {
            string devname =  FriendNameToDeviceName(PreviousFriendlyName);

            PreviousMode.dmDisplayOrientation = (uint)PreviousRotateMode;

            Console.WriteLine("PreviousRotateMode " + PreviousRotateMode);
            Console.WriteLine("Current Rotate " + PreviousMode.dmDisplayOrientation);

            Console.WriteLine("Previous Width " + PreviousMode.dmPelsWidth);
            Console.WriteLine("Previous Height " + PreviousMode.dmPelsHeight);

            // The stored size is brought in line with the orientation being restored. With
            // PreviousRotateMode 0 and a stored 1080 x 1920 mode, this gives 1920 x 1080, because
            // a landscape mode must be wider than it is tall and a portrait mode taller than it is
            // wide.
            if ((uint)PreviousRotateMode % 2 == 0 && PreviousMode.dmPelsHeight > PreviousMode.dmPelsWidth)
            {
                uint temp = PreviousMode.dmPelsHeight;
                PreviousMode.dmPelsHeight = PreviousMode.dmPelsWidth;
                PreviousMode.dmPelsWidth = temp;
            }
            else if ((uint)PreviousRotateMode % 2 == 1 && PreviousMode.dmPelsWidth > PreviousMode.dmPelsHeight)
            {
                uint temp = PreviousMode.dmPelsHeight;
                PreviousMode.dmPelsHeight = PreviousMode.dmPelsWidth;
                PreviousMode.dmPelsWidth = temp;
            }

            Console.WriteLine("Current Width " + PreviousMode.dmPelsWidth);
            Console.WriteLine("Current Height " + PreviousMode.dmPelsHeight);
            
            string result = ChangeDisplaySetting(devname, ref PreviousMode);
            // Re-reading the orientation keeps the saved value in step with the mode just applied.
            PreviousRotateMode = (int)PreviousMode.dmDisplayOrientation;
            return result;
        }

        /// <summary>
        /// Sets the refresh rate and display flags of the named monitor. It returns null when the
        /// rate already matches, without changing anything or raising OnSet. Otherwise it returns
        /// the ChangeDisplaySetting result, which is null on success. Non-numeric rate or flag text
        /// makes Convert.ToUInt32 throw.
        /// </summary>
        public static string SetDisplayRefreshrate(string friendName, string refreshrate, string flag)
        {
            SafeNativeMethods.DEVMODE mode = GetDisplaySettings(friendName);

            // The pre-change state is stored before the early-return check, so even a call that
            // changes nothing replaces what RestoreDisplaySetting will apply.
            PreviousFriendlyName = friendName;
            PreviousMode = mode;
            mode.dmDisplayFlags = Convert.ToUInt32(flag);

            if (mode.dmDisplayFrequency == Convert.ToUInt32(refreshrate))
            {
                return null;
            }
            mode.dmDisplayFrequency = Convert.ToUInt32(refreshrate);
                
            string result = ChangeDisplaySetting(FriendNameToDeviceName(friendName), ref mode);
            if (OnSet != null)
            {
                OnSet(null,null);
            }
            return result;
        }
        /// <summary>
        /// Expects a resolution such as "1920x1080" or the "1920 x 1080" form built by
        /// GetDisplayResolution; Convert.ToUInt32 ignores the spaces around each part. Text without
        /// an 'x' leaves only one part, and indexing the second part then throws.
        /// </summary>
        public static string SetDisplayResolution(string friendName, string resolution)
        {
            SafeNativeMethods.DEVMODE mode = GetDisplaySettings(friendName);

            PreviousFriendlyName = friendName;
            PreviousMode = mode;

            string[] res_width_height = resolution.Split('x');
            if (mode.dmPelsWidth == Convert.ToUInt32(res_width_height[0]) && mode.dmPelsHeight == Convert.ToUInt32(res_width_height[1]))
            {
                return null; // Not Need
            }
            mode.dmPelsWidth = Convert.ToUInt32(res_width_height[0]);
            mode.dmPelsHeight = Convert.ToUInt32(res_width_height[1]);
            // Only the width and height bits are marked valid, so the change asks for a new size
            // while the other fields of the mode are left as they were.
            mode.dmFields = DmPelsWidth | DmPelsHeight;


            string result = ChangeDisplaySetting(FriendNameToDeviceName(friendName), ref mode);
            if (OnSet != null)
            {
                OnSet(null, null);
            }
            return result;
        }
        /// <summary>
        /// Returns the friendly names, which are the values of the DisplayUtil.Query dictionary, in
        /// that dictionary's order.
        /// </summary>
        public static List<string> GetDisplayFriendNameList()
        {
            List<string> result = new List<string>();

            Dictionary<string, string> Dict = DisplayUtil.Query();

            foreach (KeyValuePair<string, string> pair in Dict)
            {
                result.Add(pair.Value);
            }
            return result;
        }
        /// <summary>
        /// Lists the distinct colour depths the device offers at its current width, height and
        /// refresh rate. They are sorted as numbers, so "8" comes before "16", which a plain string
        /// sort would reverse.
        /// </summary>
        public static List<string> GetDisplayBitCounts(string friendName)
        {
            List<string> result = new List<string>();
            IEnumerator<DisplaySettings> DisplayModeList = GetModesEnumerator();
            SafeNativeMethods.DEVMODE mode = GetDisplaySettings(friendName);
            string devicename = FriendNameToDeviceName(friendName);

            // while device name can be seen as unique for a DisplaySettings Obj,
            // this function still use device name as a filter to anticipate edge cases
            while (DisplayModeList.MoveNext())
            {
                if (devicename.Equals(DisplayModeList.Current.DeviceName) &&
                    mode.dmPelsWidth == DisplayModeList.Current.Width &&
                    mode.dmPelsHeight == DisplayModeList.Current.Height &&
                    mode.dmDisplayFrequency == DisplayModeList.Current.Frequency)
                {
                    string bitcount = (DisplayModeList.Current.BitCount).ToString();

                    // Make sure no duplicate BitCounts
                    if (!result.Contains(bitcount))
                    {
                        result.Add(bitcount);
                    }

                   
                }
            }

            result.Sort((string x, string y)=> 
            {
                return Convert.ToUInt32(x).CompareTo(Convert.ToUInt32(y));
            });
            return result;
        }

        /// <summary>
        /// Lists the distinct (frequency, flag) pairs the device offers at its current width,
        /// height and colour depth. Tuple equality compares by value, so a frequency that appears
        /// with two different flags yields two entries.
        /// </summary>
        public static List<Tuple<string, string>> GetDisplayRefreshRate(string friendName)
        {
            List<Tuple<string, string>> result = new List<Tuple<string, string>>();
            IEnumerator<DisplaySettings> DisplayModeList = GetModesEnumerator();
            SafeNativeMethods.DEVMODE mode = GetDisplaySettings(friendName);
            string devicename = FriendNameToDeviceName(friendName);

            // while device name can be seen as unique for a DisplaySettings Obj,
            // this function still use device name as a filter to anticipate edge cases
            while (DisplayModeList.MoveNext())
            {
                if (devicename.Equals(DisplayModeList.Current.DeviceName) &&
                    mode.dmPelsWidth == DisplayModeList.Current.Width &&
                    mode.dmPelsHeight == DisplayModeList.Current.Height &&
                    mode.dmBitsPerPel == DisplayModeList.Current.BitCount)
                {
                    Tuple<string, string> value = new Tuple<string, string>(DisplayModeList.Current.Frequency.ToString(), DisplayModeList.Current.Flag.ToString());
      
                    // Make sure no duplicate refresh rates
                    if (!result.Contains(value))
                    {
                        result.Add(value);
                        Console.WriteLine("Freq:" + value.Item1 + " flag:" + value.Item2);
                    }
                }
            }

            // Only the frequency is compared, so List.Sort, which is not stable, leaves entries
            // with the same frequency in no fixed order.
            result.Sort((Tuple<string, string> x, Tuple<string, string> y) =>
            {
                return Convert.ToUInt32(x.Item1).CompareTo(Convert.ToUInt32(y.Item1));
            });
            return result;
        }
        /// <summary>
        /// Lists the distinct sizes of every mode the device offers, keeping only sizes where both
        /// sides are at least 600. They are formatted as "W x H" strings.
        /// </summary>
        public static List<string> GetDisplayResolution(string friendName)
        {
            List<string> result = new List<string>();
            IEnumerator<DisplaySettings> DisplayModeList = GetModesEnumerator();
            string devicename = FriendNameToDeviceName(friendName);

            // while device name can be seen as unique for a DisplaySettings Obj,
            // this function still use device name as a filter to anticipate edge cases
            while (DisplayModeList.MoveNext())
            {
                if (devicename.Equals(DisplayModeList.Current.DeviceName))
                {
                    if (DisplayModeList.Current.Width >= 600)
                    {
                        if (DisplayModeList.Current.Height >= 600)
                        {
                            string tmp = DisplayModeList.Current.Width + " x " + DisplayModeList.Current.Height;
                            if (!result.Contains(tmp))
                            {
                                result.Add(tmp);
                            }
                        }
                    }
                }
            }

            result.Sort((string x, string y) =>
            {
                // Splitting "1920 x 1080" on 'x' gives "1920 " and " 1080", and Convert.ToUInt32
                // accepts both. Only the widths are compared, so sizes with the same width keep no
                // set order among themselves.
                string[] x_width_height = x.Split('x');
                string[] y_width_height = y.Split('x');
                return Convert.ToUInt32(x_width_height[0]).CompareTo(Convert.ToUInt32(y_width_height[0]));
            });
            return result;
        }


        /// <summary>
        /// Finds the device name whose friendly name matches exactly. When several match, the last
        /// one enumerated wins, and when none match, the result is an empty string.
        /// </summary>
        private static string FriendNameToDeviceName(string friendName) 
        {
            string result = string.Empty;

            Dictionary<string, string> Dict = DisplayUtil.Query();
            
            foreach (KeyValuePair<string, string> pair in Dict)
            {
                if (pair.Value.Equals(friendName))
                {
                    result = pair.Key;
                }
            }

            return result;
        }




        /// <summary>
        /// Changes the colour depth of the named monitor and follows the same pattern as the other
        /// setters: the state is stored first, it returns null when nothing changes, and otherwise
        /// it returns the result of the change and raises OnSet.
        /// </summary>
        public static string SetBitCount(string friendName, uint bitcount)
        {
            SafeNativeMethods.DEVMODE mode = GetDisplaySettings(friendName);

            PreviousFriendlyName = friendName;
            PreviousMode = mode;

            if (mode.dmBitsPerPel == bitcount)
            {
                return null; // Not Need
            }
            mode.dmBitsPerPel = bitcount;


            string result = ChangeDisplaySetting(FriendNameToDeviceName(friendName), ref mode);
            if (OnSet != null)
            {
                OnSet(null, null);
            }
            return result;
        }

        /// <summary>
        /// Rotates the named monitor. PreviousMode and PreviousRotateMode are overwritten before
        /// the no-change check, so a call that asks for the current orientation still resets what
        /// RestoreDisplaySetting will apply.
        /// </summary>
        public static string RotateDisplay(string friendName, RotateMode rotation)
        {
            SafeNativeMethods.DEVMODE mode = GetDisplaySettings(friendName);

            PreviousFriendlyName = friendName;
            PreviousMode = mode;
            PreviousRotateMode = (int)mode.dmDisplayOrientation;


            Console.WriteLine("PreviousRotateMode " + PreviousRotateMode);
            Console.WriteLine("Current Rotate " + PreviousMode.dmDisplayOrientation);

            Console.WriteLine("Previous Width " + PreviousMode.dmPelsWidth);
            Console.WriteLine("Previous Height " + PreviousMode.dmPelsHeight);

            if (mode.dmDisplayOrientation == (uint)rotation)
            {
                return null; // Not Need
            }
            mode.dmDisplayOrientation = (uint)rotation;                       

            // Turning a 1920 x 1080 mode to Portrait (1) gives 1080 x 1920 here. A size that
            // already fits the new orientation is left as it is.
            if ((uint)rotation % 2 == 0 && mode.dmPelsHeight > mode.dmPelsWidth)
            {
                uint temp = mode.dmPelsHeight;
                mode.dmPelsHeight = mode.dmPelsWidth;
                mode.dmPelsWidth = temp;
            }
            else if ((uint)rotation % 2 == 1 && mode.dmPelsWidth > mode.dmPelsHeight)
            {
                uint temp = mode.dmPelsHeight;
                mode.dmPelsHeight = mode.dmPelsWidth;
                mode.dmPelsWidth = temp;
            }
            Console.WriteLine("Current Width " + PreviousMode.dmPelsWidth);
            Console.WriteLine("Current Height " + PreviousMode.dmPelsHeight);
            string result = ChangeDisplaySetting(FriendNameToDeviceName(friendName), ref mode);
            if (OnSet != null)
            {
                OnSet(null, null);
            }
            return result;
        }

        /// <summary>
        /// Applies the mode through ChangeDisplaySettingsEx with the update-registry and global
        /// flags, so the new mode is also stored in the registry. The result code becomes a
        /// localized message. Success, and any code not listed below, gives null, and callers treat
        /// null as success.
        /// </summary>
        private static string ChangeDisplaySetting(string deviceName, ref SafeNativeMethods.DEVMODE mode)
        {
            // This is stored before the call, so CurrentDevName names the device even when the
            // change fails.
            CurrentDevName = deviceName;
            DisplayChangeResult result = (DisplayChangeResult)SafeNativeMethods.ChangeDisplaySettingsEx(deviceName, ref mode, IntPtr.Zero, CdsUpdateRegistry | CdsGlobal, IntPtr.Zero);

            string x = null;
            switch (result)
            {
                case DisplayChangeResult.BadDualView:
                    x = Resources.InvalidOperation_Disp_Change_BadDualView;
                    break;

                case DisplayChangeResult.BadParam:
                    x = Resources.InvalidOperation_Disp_Change_BadParam;
                    break;

                case DisplayChangeResult.BadFlags:
                    x = Resources.InvalidOperation_Disp_Change_BadFlags;
                    break;

                case DisplayChangeResult.NotUpdated:
                    x = Resources.InvalidOperation_Disp_Change_NotUpdated;
                    break;

                case DisplayChangeResult.BadMode:
                    x = Resources.InvalidOperation_Disp_Change_BadMode;
                    break;

                case DisplayChangeResult.Failed:
                    x = Resources.InvalidOperation_Disp_Change_Failed;
                    break;

                case DisplayChangeResult.Restart:
                    x = Resources.InvalidOperation_Disp_Change_Restart;
                    break;
            }
            return x;
        }

        /// <summary>
        /// Describes the current mode of the default display device with index -1 and an empty
        /// device name. It throws InvalidOperationException when that mode cannot be read.
        /// </summary>
        public static DisplaySettings GetCurrentSettings()
        {
            return CreateDisplaySettingsObject(-1, GetDeviceMode(), "");
        }

        /// <summary>
        /// Sets the orientation on a device given by its adapter name rather than its friendly
        /// name, and swaps the size the same way RotateDisplay does. It returns false for any
        /// listed failure code or any exception, and true otherwise. It does not touch the stored
        /// previous state, CurrentDevName or OnSet.
        /// </summary>
        public static bool SetDisplaySettings(string deviceName, uint rotation)
        {
            try
            {
                SafeNativeMethods.DEVMODE mode = GetDisplaySettingsWithDevName(deviceName);

                mode.dmDisplayOrientation = rotation;

                if (rotation % 2 == 0 && mode.dmPelsHeight > mode.dmPelsWidth)
                {
                    uint temp = mode.dmPelsHeight;
                    mode.dmPelsHeight = mode.dmPelsWidth;
                    mode.dmPelsWidth = temp;
                }
                else if (rotation % 2 == 1 && mode.dmPelsWidth > mode.dmPelsHeight)
                {
                    uint temp = mode.dmPelsHeight;
                    mode.dmPelsHeight = mode.dmPelsWidth;
                    mode.dmPelsWidth = temp;
                }


                DisplayChangeResult result = (DisplayChangeResult)SafeNativeMethods.ChangeDisplaySettingsEx(deviceName, ref mode, IntPtr.Zero, CdsUpdateRegistry | CdsGlobal, IntPtr.Zero);

                string x = null;
                switch (result)
                {
                    case DisplayChangeResult.BadDualView:
                        x = Resources.InvalidOperation_Disp_Change_BadDualView;
                        break;

                    case DisplayChangeResult.BadParam:
                        x = Resources.InvalidOperation_Disp_Change_BadParam;
                        break;

                    case DisplayChangeResult.BadFlags:
                        x = Resources.InvalidOperation_Disp_Change_BadFlags;
                        break;

                    case DisplayChangeResult.NotUpdated:
                        x = Resources.InvalidOperation_Disp_Change_NotUpdated;
                        break;

                    case DisplayChangeResult.BadMode:
                        x = Resources.InvalidOperation_Disp_Change_BadMode;
                        break;

                    case DisplayChangeResult.Failed:
                        x = Resources.InvalidOperation_Disp_Change_Failed;
                        break;

                    case DisplayChangeResult.Restart:
                        x = Resources.InvalidOperation_Disp_Change_Restart;
                        break;
                }
                if (x != null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Enumerates every mode of every display device.
        /// </summary>
        /// <returns>An enumerator over the modes of all devices.</returns>
        public static IEnumerator<DisplaySettings> GetModesEnumerator()
        {
            // A single DEVMODE and DisplayDevice are reused for every call. Each yielded
            // DisplaySettings copies the fields out, so later iterations do not alter values
            // already returned.
            SafeNativeMethods.DEVMODE mode = new SafeNativeMethods.DEVMODE();
            mode.Initialize();

            int idx = 0;

            SafeNativeMethods.DisplayDevice device = new SafeNativeMethods.DisplayDevice();
            // Win32 requires cb to hold the structure size before EnumDisplayDevices is called.
            device.cb = Marshal.SizeOf(device);
            uint id = 0;

            // This is an iterator, so no device is queried until MoveNext. The outer loop walks
            // adapter indices until EnumDisplayDevices fails. The inner loop walks mode indices
            // from 0 until EnumDisplaySettingsEx fails, so Index counts modes within one device.
            while (SafeNativeMethods.EnumDisplayDevices(null, id, ref device, 0))
            {
                while (SafeNativeMethods.EnumDisplaySettingsEx(device.DeviceName, idx, ref mode, 0))
                {
                    yield return CreateDisplaySettingsObject(idx++, mode, device.DeviceName);
                }
                // The mode index restarts at 0 for each device because mode numbers are per
                // device.
                idx = 0;

                id++;
            }
        }

        /// <summary>
        /// Reads the current mode of a device given by its adapter name, using the current-settings
        /// index.
        /// </summary>
        private static SafeNativeMethods.DEVMODE GetDisplaySettingsWithDevName(string DevName)
        {
            string devName = DevName;

            SafeNativeMethods.DEVMODE mode = new SafeNativeMethods.DEVMODE();
            mode.Initialize();

            SafeNativeMethods.EnumDisplaySettingsEx(devName, EnumCurrentSettings, ref mode, 0);
            return mode;
        }
        /// <summary>
        /// Does the same as GetDisplaySettingsWithDevName, but first turns the friendly name into a
        /// device name.
        /// </summary>
        public static SafeNativeMethods.DEVMODE GetDisplaySettings(string friendName)
        {
            string devName = FriendNameToDeviceName(friendName);

            SafeNativeMethods.DEVMODE mode = new SafeNativeMethods.DEVMODE();
            mode.Initialize();

            SafeNativeMethods.EnumDisplaySettingsEx(devName, EnumCurrentSettings, ref mode, 0);
            return mode;
        }
        /// <summary>
        /// Copies the mode fields into the public struct, casting the unsigned Win32 fields to int
        /// and the orientation to RotateMode.
        /// </summary>
        public static DisplaySettings CreateDisplaySettingsObject(int idx, SafeNativeMethods.DEVMODE mode, string devName)
        {
            return new DisplaySettings()
            {
                Index = idx,
                Width = (int)mode.dmPelsWidth,
                Height = (int)mode.dmPelsHeight,
                Orientation = (RotateMode)mode.dmDisplayOrientation,
                BitCount = (int)mode.dmBitsPerPel,
                Frequency = (int)mode.dmDisplayFrequency,
                DeviceName = devName,
                Flag = (int)mode.dmDisplayFlags,
            };
        }
        #endregion

        #region Private Methods
        private static SafeNativeMethods.DEVMODE GetDeviceMode()
        {
            SafeNativeMethods.DEVMODE mode = new SafeNativeMethods.DEVMODE();
            mode.Initialize();

            // A null device name makes EnumDisplaySettings read the display device the calling
            // thread runs on.
            if (SafeNativeMethods.EnumDisplaySettings(null, EnumCurrentSettings, ref mode))
            {
                return mode;
            }
            else
            {
                throw new InvalidOperationException(GetLastError());
            }
        }

        /// <summary>
        /// Gets the last error and uses System class interops to
        /// convert it to its corresponding error message.
        /// </summary>
        private static string GetLastError()
        {
            int err = Marshal.GetLastWin32Error();

            string msg;
            // The allocate-buffer flag lets FormatMessage size the message text itself. A zero
            // return means no text was found, and the generic fatal-error resource is used
            // instead.
            if (SafeNativeMethods.FormatMessage(FormatMessageAllocateBuffer | FormatMessageFromSystem | FormatMessageIgnoreInserts, 2048, (uint)err, 0, out msg, 0, 0) == 0)
            {
                return Resources.InvalidOperation_FatalError;
            }
            else
            {
                return msg;
            }
        }
        #endregion
        
        /// <summary>
        /// Looks up each screen Windows Forms reports by its device name. Screens that
        /// DisplayUtil.FindDevice cannot match are left out, so the list can be shorter than
        /// Screen.AllScreens.
        /// </summary>
        public static List<DisplayUtil.DisplayDevice> GetDevicesFromAllScreens()
        {
            var allDisplays = new List<DisplayUtil.DisplayDevice>();

            foreach (var screen in Screen.AllScreens)
            {
                var display = new DisplayUtil.DisplayDevice();
                if (DisplayUtil.FindDevice(screen.DeviceName, ref display))
                    allDisplays.Add(display);
            }

            return allDisplays;
        }

    }
}
