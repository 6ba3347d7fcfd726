/*
 * The program stops unless Initialize succeeds and at least one device is reported. The file is
 * opened for the model byte before the model and panel name are set. Status messages are printed
 * while UpdateFW runs, and the device is released after it returns.
 */
using System;
using System.Collections.Generic;
using FWUpdaterDll;
using FWUpdaterDll.Device;
using FWUpdaterDll.Interface;

// Updates the firmware of the first monitor's scaler: FirmwareUpdate <file> <model index> <panel name>
class Program
{
    static void Main(string[] args)
    {
        IDeviceControl device = DeviceFactory.CreateDeviceControl(DeviceFactory.DeviceType.NT68500);
        if (!device.Initialize() || device.GetDeviceNumber() < 1)
        {
            Console.WriteLine("No scaler found");
            return;
        }

        // byte.Parse throws when the model index is outside 0 to 255 or is not a number.
        byte model = byte.Parse(args[1]);
        IntPtr data = device.OpenFile(args[0], model);
        device.SetModelInfo(model, args[2]);
        device.OnUpdatingStatus += (status, e) => Console.WriteLine(status);
        Console.WriteLine("Result: " + device.UpdateFW(IntPtr.Zero, data, 0, UpdateType.UpdateFW, new List<PortInfo>(), 0, 0, DeviceInterfaceType.None));
        device.Release();
    }
}
