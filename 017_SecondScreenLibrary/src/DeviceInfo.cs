/*
 * A monitor as the view models list it: the display device's names and state, the name shown for
 * it (FriendlyName) and its full name from DisplayUtil.Query (CloneName), by which layouts find
 * their monitor again. IsExist is cleared when a layout's monitor is no longer connected.
 */
using GamingOSDLiteLibrary.Display;

namespace SecondScreenLibrary
{
    public class DeviceInfo
    {
        public DeviceInfo(string deviceName, string deviceString, string deviceID, string deviceKey,
                          DisplayUtil.DisplayDeviceStateFlags stateFlags, string friendlyName)
        {
            DeviceName = deviceName;
            DeviceString = deviceString;
            DeviceID = deviceID;
            DeviceKey = deviceKey;
            StateFlags = stateFlags;
            FriendlyName = friendlyName;
        }

        public string DeviceName { get; set; }
        public string DeviceString { get; set; }
        public string DeviceID { get; set; }
        public string DeviceKey { get; set; }
        public DisplayUtil.DisplayDeviceStateFlags StateFlags { get; set; }
        public string FriendlyName { get; set; }
        public string CloneName { get; set; }
        public bool IsExist { get; set; } = true;
    }
}
