/*
 * Tracks which attached monitor devices match a fixed set of supported vendor/product ID
 * fragments, keeping their matched IDs, paths and count in shared static state. FindDevice rescans
 * the path list from MonitorDeviceHelper and rebuilds the name list, the path list and tempNumber.
 * Initialize, CheckDeviceChanged and UpdateDeviceCount then copy that scan count into DeviceCount.
 * Initialize should run first so later change checks compare against a real baseline.
 */
using System;
using System.Collections.Generic;

namespace MonitorControlLibrary.Helper
{
    public class MonitorHelper
    {
        /// <summary>
        /// Entries are matched case-insensitively as substrings of a device path; each path is
        /// counted once, under the first entry it contains.
        /// </summary>
        private static List<String> supportDevList = new List<string>()
        {
            "VID_0416&PID_5020",
            "VID_1038&PID_1126",
            "VID_1462&PID_3FA4",
            "VID_1462&PID_3FA3"
        };

        private static object lockObj = new object();
        private static bool IsDeviceDetected = false;
        private static List<String> DeviceName = new List<String>();
        private static List<String> DevicePath = new List<String>();
        private static int DeviceCount = 0;
        private static int tempNumber = 0;
        private static object lockCountObj = new object();

        public static void Initialize()
        {
            SetDetected(FindDevice());
            DeviceCount = tempNumber;
        }

        public static Boolean CheckDeviceChanged()
        {
            Boolean changed = false;
            Boolean connect = false;
            lock (lockCountObj)
            {
                FindDevice();
                // Example: if the count goes from 2 to 1, connect is true because one device
                // remains; if it goes from 1 to 0, connect is false; if it goes from 1 to 2,
                // connect is true.
                if (DeviceCount != tempNumber)
                {
                    changed = true;
                    if (tempNumber > DeviceCount)
                        connect = true;
                    else if (tempNumber < DeviceCount)
                        connect = tempNumber > 0;
                    DeviceCount = tempNumber;

                    SetDetected(connect);
                }
            }
            return changed;
        }

        public static void UpdateDeviceCount()
        {
            lock (lockCountObj)
            {
                FindDevice();
                DeviceCount = tempNumber;
            }
        }

        public static Boolean IsDetected()
        {
            return IsDeviceDetected;
        }

        /// <summary>
        /// Returns the shared list itself, so its contents change on the next scan, which clears
        /// and refills it.
        /// </summary>
        public static List<String> GetDeviceName()
        {
            return DeviceName;
        }

        public static List<String> GetDevicePath()
        {
            return DevicePath;
        }

        public static int GetDeviceCount()
        {
            return DeviceCount;
        }

        private static void SetDetected(Boolean bDetected)
        {
            if (IsDeviceDetected == bDetected)
                return;

            lock (lockObj)
            {
                IsDeviceDetected = bDetected;
            }
        }

        private static Boolean FindDevice()
        {
            List<String> list = MonitorDeviceHelper.GetDevicePathList();

            // The count and both lists are reset before the empty check, so a null or empty path
            // list leaves a count of zero and two empty lists.
            tempNumber = 0;

            if (DeviceName.Count > 0)
                DeviceName.Clear();
            DevicePath.Clear();

            if (list == null || list.Count == 0)
                return false;

            foreach (String device in list)
            {
                foreach (String supportDev in supportDevList)
                {
                    if (!String.IsNullOrEmpty(device) && device.ToUpperInvariant().IndexOf(supportDev.ToUpperInvariant()) >= 0)
                    {
                        ++tempNumber;
                        DeviceName.Add(supportDev);
                        DevicePath.Add(device);
                        break;
                    }
                }
            }

            // True exactly when at least one path matched, which is when tempNumber is above zero.
            if(DeviceName.Count > 0)
                return true;

            return false;
        }
    }
}
