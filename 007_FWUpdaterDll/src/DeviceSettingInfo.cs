/*
 * Immutable pairing of a device type with its update function, both set once by the constructor
 * and exposed through get-only properties.
 */
using FWUpdaterDll.Device;

namespace FWUpdaterDll
{
    public struct DeviceSettingInfo
    {
        public DeviceSettingInfo(DeviceFactory.DeviceType type, DeviceUpdateFunction updateFunction)
        {
            DeviceType = type;
            UpdateFunction = updateFunction;

        }

        public DeviceFactory.DeviceType DeviceType
        {
            get;
        }

        public DeviceUpdateFunction UpdateFunction
        {
            get;
        }
    }
}
