using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GamingOSDLiteLibrary.Display
{
    /// <summary>
    /// The display devices of the desktop: their names, states and the friendly name of the monitor
    /// on each ("monitor | device name").
    /// </summary>
    public static class DisplayUtil
    {
        [Flags]
        public enum DisplayDeviceStateFlags
        {
            AttachedToDesktop = 0x1,
            MultiDriver = 0x2,
            PrimaryDevice = 0x4,
            MirroringDriver = 0x8,
            VGACompatible = 0x10,
            Removable = 0x20,
            Disconnect = 0x2000000,
            Remote = 0x4000000,
            ModesPruned = 0x8000000
        }

        public struct DisplayDevice
        {
            public string DeviceName;
            public string DeviceString;
            public DisplayDeviceStateFlags StateFlags;
            public string DeviceID;
            public string DeviceKey;
        }

        private static IEnumerable<SafeNativeMethods.DisplayDevice> Devices(string adapter)
        {
            var device = new SafeNativeMethods.DisplayDevice();
            device.cb = Marshal.SizeOf(device);
            for (uint id = 0; SafeNativeMethods.EnumDisplayDevices(adapter, id, ref device, 0); id++)
                yield return device;
        }

        /// <summary>
        /// Device name of each display attached to the desktop, with the friendly name of its monitor.
        /// </summary>
        public static Dictionary<string, string> Query()
        {
            var result = new Dictionary<string, string>();
            foreach (var adapter in Devices(null))
            {
                if (!adapter.StateFlags.HasFlag(DisplayDeviceStateFlags.AttachedToDesktop))
                    continue;
                foreach (var monitor in Devices(adapter.DeviceName))
                {
                    result[adapter.DeviceName] = monitor.DeviceString + " | " + adapter.DeviceName;
                    break;
                }
            }
            return result;
        }

        public static bool FindDevice(string deviceName, ref DisplayDevice display)
        {
            foreach (var adapter in Devices(null))
            {
                if (adapter.DeviceName == deviceName)
                {
                    display = new DisplayDevice
                    {
                        DeviceName = adapter.DeviceName,
                        DeviceString = adapter.DeviceString,
                        StateFlags = adapter.StateFlags,
                        DeviceID = adapter.DeviceID,
                        DeviceKey = adapter.DeviceKey
                    };
                    return true;
                }
            }
            return false;
        }

        public static bool IsPrimaryDevice(DisplayDevice device)
        {
            return device.StateFlags.HasFlag(DisplayDeviceStateFlags.PrimaryDevice);
        }
    }
}
