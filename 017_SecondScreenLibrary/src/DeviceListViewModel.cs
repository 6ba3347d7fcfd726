/*
 * Keeps a list of the connected monitors, each paired with the name that DisplayUtil.Query reports
 * for its device name. The list is filled at construction and again through RefreshListCommand,
 * always on the UI thread by way of the dispatcher. Lookups search it by device name, by that
 * reported name, or for an internal panel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using GamingOSDLiteLibrary.Display;

namespace SecondScreenLibrary
{
    public class DeviceListViewModel
    {
        private const string INTERNAL_DEVICENAME = "internal";

        private ObservableCollection<DeviceInfo> displayDevList = new ObservableCollection<DeviceInfo>();
        public ObservableCollection<DeviceInfo> DisplayDevList
        {
            get { return displayDevList; }
        }

        private object LockDisplayObj = new object();

        public DeviceListViewModel()
        {
            BindingOperations.EnableCollectionSynchronization(displayDevList, LockDisplayObj); // Provides the ability of cross thread use for the list. 
            Init();
        }

        // Command for Manual Detect (Script Update)
        public ICommand RefreshListCommand
        {
            // Hands out a new RelayCommand on each read; executing any of them rebuilds the list.
            get
            {
                return new RelayCommand(parameter =>
                {
                    RefreshDisplayDevices();
                });
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on DeviceName; null or empty input and no match both give
        /// null.
        /// </summary>
        public DeviceInfo GetDevice(string deviceName)
        {
            if (string.IsNullOrEmpty(deviceName)) {
                return null;
            }

            foreach (var dev in displayDevList)
            {
                if (dev.DeviceName == deviceName)
                {
                    return dev;
                }
            }
            return null;
        }

        public DeviceInfo GetDeviceByFriendlyName(string friendlyName)
        {
            if (string.IsNullOrEmpty(friendlyName))
            {
                return null;
            }

            foreach (var dev in displayDevList)
            {
                if (dev.FriendlyName == friendlyName)
                {
                    return dev;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first device whose name contains "internal" in any letter case, such as
        /// "Internal Display", or null when there is none.
        /// </summary>
        public DeviceInfo GetInternalDevice()
        {
            foreach (var dev in displayDevList)
            {
                if (dev.FriendlyName.ToLowerInvariant().Contains(INTERNAL_DEVICENAME))
                {
                    return dev;
                }
            }

            return null;
        }

        private void Init()
        {
            RefreshDisplayDevices();
        }

        private void RefreshDisplayDevices()
        {
            // Runs the rebuild on the UI thread and waits for it, so the constructor needs a
            // running Application.
            Application.Current.Dispatcher.Invoke(() =>
            {
                UpdateDeviceList(SecondScreenUtil.GetDevicesFromAllScreens());
            });
        } 

        private void UpdateDeviceList(List<DisplayUtil.DisplayDevice> displayDevs)
        {
            // The list is always emptied first, so a null input leaves it empty.
            if (displayDevList != null && displayDevList.Count > 0)
            {
                displayDevList.Clear();
            }

            if (displayDevs == null)
            {
                return;
            }
            // Name map looked up per device by DeviceName; when the map is null or lacks the
            // device, devname stays empty.
            var displayDevNames = DisplayUtil.Query();
            foreach (DisplayUtil.DisplayDevice devInfo in displayDevs)
            {
                 string devname=string.Empty;

                if (displayDevNames != null)
                {
                    displayDevNames.TryGetValue(devInfo.DeviceName, out devname);
                    devname = devname ?? string.Empty;
                }

                    DeviceInfo dev = new DeviceInfo(devInfo.DeviceName,
                                                        devInfo.DeviceString,
                                                        devInfo.DeviceID,
                                                        devInfo.DeviceKey,
                                                        devInfo.StateFlags,
                                                        devname)
                {
                    CloneName = devname
                };

                displayDevList.Add(dev);
            }
        }        
    }
}
