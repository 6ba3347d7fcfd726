/*
 * Maps a scaler type to a new instance of its device control class, returned through
 * IDeviceControl. Every call builds a fresh object.
 */
using FWUpdaterDll.Interface;

namespace FWUpdaterDll.Device
{
    /// <summary>
    /// Creates the device control of a scaler type.
    /// </summary>
    public static class DeviceFactory
    {
        public enum DeviceType
        {
            None = 0,
            Nuvoton,
            NT68500,
            NT68500_I2C,
            MediaTek,
            AIData
        }

        public static IDeviceControl CreateDeviceControl(DeviceType type)
        {
            switch (type)
            {
                case DeviceType.Nuvoton: return new DeviceControl();
                case DeviceType.NT68500: return new DeviceControl_NT68500();
                case DeviceType.NT68500_I2C: return new DeviceControl_NT68500_I2C();
                case DeviceType.MediaTek: return new DeviceControl_MediaTek();
                case DeviceType.AIData: return new Method.DeviceControl_AIData();
                // None, and any value not listed above, give null, so callers must check the
                // result before using it.
                default: return null;
            }
        }
    }
}
