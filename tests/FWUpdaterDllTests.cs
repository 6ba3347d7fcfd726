/*
 * Drives each firmware updater from DeviceFactory through opening, checking and UpdateFW, then
 * compares the file named by STUB_SCALER_FLASH with the firmware. Each test builds its firmware
 * files with Firmware in a private temporary folder, so the model and panel inside a file can be
 * matched or mismatched against SetModelInfo. Update records every status the device raises during
 * one update, and the tests compare those sequences. Whenever the file or its model and panel
 * don't fit, the result expected is FailCanReUpdate, with no flash file written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FWUpdaterDll;
using FWUpdaterDll.Device;
using FWUpdaterDll.Interface;
using Xunit;

// STUB_SCALER_FLASH names the stand-in scaler's flash for the whole process: one test at a time.
[Collection("Stand-in monitor")]
public class FWUpdaterDllTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    private readonly string flash;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own folder and flash path,
    /// set before any device is created.
    /// </summary>
    public FWUpdaterDllTests()
    {
        Directory.CreateDirectory(folder);
        flash = Path.Combine(folder, "flash.bin");
        Environment.SetEnvironmentVariable("STUB_SCALER_FLASH", flash);
    }

    /// <summary>
    /// The variable is cleared first; Delete with true also removes the flash and EDID files
    /// written inside the folder.
    /// </summary>
    public void Dispose()
    {
        Environment.SetEnvironmentVariable("STUB_SCALER_FLASH", null);
        Directory.Delete(folder, true);
    }

    /// <summary>A firmware file: its UART block (model, version 7, revision 1) and its PANEL block.</summary>
    private string Firmware(byte model, string panel)
    {
        // For Firmware(44, "AUO") the file holds 2 lead bytes, an 11-byte UART block, a 13-byte
        // PANEL block and 64 filler bytes: 90 bytes, the size GetDataSize must report.
        var data = new List<byte> { 0x12, 0x34 };
        data.AddRange(new byte[] { 0x55, 0xAA, 0x66, 0x99 }.Concat(Encoding.ASCII.GetBytes("UART")).Concat(new byte[] { model, 7, 1 }));
        // The panel name follows its length byte, 3 for "AUO".
        data.AddRange(new byte[] { 0x55, 0xAA, 0x66, 0x99 }.Concat(Encoding.ASCII.GetBytes("PANEL")).Concat(new[] { (byte)panel.Length }).Concat(Encoding.ASCII.GetBytes(panel)));
        data.AddRange(Enumerable.Range(0, 64).Select(i => (byte)i));
        // Model and panel in the name keep files for different models from overwriting each other.
        string path = Path.Combine(folder, $"fw-{model}-{panel}.bin");
        File.WriteAllBytes(path, data.ToArray());
        return path;
    }

    private static UpdatedStatus Update(IDeviceControl device, IntPtr data, UpdateType type, List<UpdatingStatus> steps, List<PortInfo> edid = null)
    {
        // Each status arrives as the event's sender, so the handler casts it from there.
        EventHandler record = (s, e) => steps.Add((UpdatingStatus)s);
        device.OnUpdatingStatus += record;
        try
        {
            return device.UpdateFW(IntPtr.Zero, data, 0, type, edid ?? new List<PortInfo>(), 0, 0, DeviceInterfaceType.None);
        }
        finally
        {
            // Unsubscribed in finally so a later Update on the same device doesn't also record
            // into this list.
            device.OnUpdatingStatus -= record;
        }
    }

    [Fact]
    public void Nuvoton_UpdatesFirmwareAndEDIDOnTheScaler()
    {
        IDeviceControl device = DeviceFactory.CreateDeviceControl(DeviceFactory.DeviceType.Nuvoton);
        Assert.True(device.Initialize());
        Assert.Equal(1, device.GetDeviceNumber());
        // Both ISP calls are expected to return 1, unlike UpdateFW's enum result.
        Assert.Equal(1, device.EnableISP(IntPtr.Zero, 0));
        Assert.Equal(1, device.DisableISP(IntPtr.Zero, 0));

        string firmware = Firmware(44, "AUO");
        IntPtr data = device.OpenFile(firmware, 44);
        Assert.Equal((int)new FileInfo(firmware).Length, device.GetDataSize());
        string edidFile = Path.Combine(folder, "hdmi.edid");
        File.WriteAllBytes(edidFile, Enumerable.Repeat((byte)0xE0, 128).ToArray());
        // The EDID is opened for HDMI1, and the update below writes it to the flash path with
        // ".edid1" appended.
        var edid = new List<PortInfo> { new PortInfo { Type = BackupFuncType.HDMI1, DataPtr = device.OpenEDIDFile(edidFile, BackupFuncType.HDMI1) } };

        var steps = new List<UpdatingStatus>();
        Assert.Equal(UpdatedStatus.Success, Update(device, data, UpdateType.UpdateFWAndEDIDWithBackupColor, steps, edid));
        Assert.Equal(new[] { UpdatingStatus.EnableISP, UpdatingStatus.EEPROM_WP, UpdatingStatus.ScalerErase, UpdatingStatus.ScalerProgram,
            UpdatingStatus.DisableISP, UpdatingStatus.EDIDUpdate, UpdatingStatus.Done }, steps.ToArray());
        Assert.Equal(File.ReadAllBytes(firmware), File.ReadAllBytes(flash));
        Assert.Equal(File.ReadAllBytes(edidFile), File.ReadAllBytes(flash + ".edid1"));
        Assert.Equal(1, device.EDIDBackup(IntPtr.Zero, 0, 0, 0));

        // Deleting the EDID copy proves the EDID-only update writes it again; the assignment
        // inside the call hands Update a fresh list that the next line reads.
        File.Delete(flash + ".edid1");
        Assert.Equal(UpdatedStatus.Success, Update(device, data, UpdateType.UpdateEDID, steps = new List<UpdatingStatus>(), edid));
        Assert.Equal(new[] { UpdatingStatus.EDIDUpdate, UpdatingStatus.Done }, steps.ToArray());
        Assert.Equal(File.ReadAllBytes(edidFile), File.ReadAllBytes(flash + ".edid1"));

        // The flash file is removed so the firmware-only update must recreate it.
        File.Delete(flash);
        Assert.Equal(UpdatedStatus.Success, Update(device, data, UpdateType.UpdateFW, steps = new List<UpdatingStatus>()));
        Assert.Equal(UpdatingStatus.Done, steps.Last());
        Assert.Equal(File.ReadAllBytes(firmware), File.ReadAllBytes(flash));

        // Without an update type the call fails and raises no status at all.
        Assert.Equal(UpdatedStatus.Fail, Update(device, data, UpdateType.None, steps = new List<UpdatingStatus>()));
        Assert.Empty(steps);
        Assert.True(device.Release());
    }

    [Fact]
    public void Nuvoton_WithoutAFirmwareFileOfItsModel_MayUpdateAgain()
    {
        IDeviceControl device = DeviceFactory.CreateDeviceControl(DeviceFactory.DeviceType.Nuvoton);
        device.Initialize();

        // A missing file gives a zero pointer, and updating with it fails as FailCanReUpdate
        // without creating the flash file.
        Assert.Equal(IntPtr.Zero, device.OpenFile(Path.Combine(folder, "missing.bin"), 44));
        Assert.Equal(UpdatedStatus.FailCanReUpdate, Update(device, IntPtr.Zero, UpdateType.UpdateFWWithBackupEDIDAndColor, new List<UpdatingStatus>()));
        Assert.False(File.Exists(flash));

        // A file built for model 50 but opened for model 44 is refused at OpenFile with a zero
        // pointer.
        IntPtr data = device.OpenFile(Firmware(50, "AUO"), 44);
        Assert.Equal(IntPtr.Zero, data);
        Assert.Equal(UpdatedStatus.FailCanReUpdate, Update(device, data, UpdateType.UpdateFW, new List<UpdatingStatus>()));
        Assert.False(File.Exists(flash));
        device.Release();
    }

    [Fact]
    public void NT68500_ChecksTheFileModelAndPanelBeforeProgramming()
    {
        IDeviceControl device = DeviceFactory.CreateDeviceControl(DeviceFactory.DeviceType.NT68500);
        Assert.True(device.Initialize());
        string firmware = Firmware(44, "AUO");
        IntPtr data = device.OpenFile(firmware, 44);

        var steps = new List<UpdatingStatus>();
        // Model 45 doesn't match the file's 44: ISP is entered and left again with no erase or
        // program step between.
        device.SetModelInfo(45, "AUO");
        Assert.Equal(UpdatedStatus.FailCanReUpdate, Update(device, data, UpdateType.UpdateFW, steps));
        Assert.Equal(new[] { UpdatingStatus.EnableISP, UpdatingStatus.DisableISP }, steps.ToArray());

        // A panel mismatch fails the same way, before anything reaches the flash file.
        device.SetModelInfo(44, "BOE");
        Assert.Equal(UpdatedStatus.FailCanReUpdate, Update(device, data, UpdateType.UpdateFW, new List<UpdatingStatus>()));
        Assert.False(File.Exists(flash));

        device.SetModelInfo(44, "AUO");
        Assert.Equal(UpdatedStatus.Success, Update(device, data, UpdateType.UpdateFW, steps = new List<UpdatingStatus>()));
        Assert.Equal(UpdatingStatus.Done, steps.Last());
        Assert.Equal(File.ReadAllBytes(firmware), File.ReadAllBytes(flash));
        device.Release();
    }

    [Fact]
    public void MediaTek_ProgramsAFileOfItsModelAndPanel()
    {
        IDeviceControl device = DeviceFactory.CreateDeviceControl(DeviceFactory.DeviceType.MediaTek);
        Assert.True(device.Initialize());
        // These calls are reached through the concrete class, hence the casts.
        Assert.True(((DeviceControl_MediaTek)device).InitMysticDll(0));
        string firmware = Firmware(44, "AUO");
        device.OpenFile(firmware, 44);
        // The version read back is the 7 that Firmware writes after the model byte.
        Assert.True(((DeviceControl_MediaTek)device).GetFWFileVersion(firmware, 0, out int version));
        Assert.Equal(7, version);
        Assert.Equal(1, ((DeviceControl_MediaTek)device).CheckFWFileCorrect(IntPtr.Zero, "AUO"));

        device.SetModelInfo(44, "BOE");
        // UpdateFW gets a zero data pointer throughout this test, yet with matching model and
        // panel the opened file lands in flash, so this device works from the file given to
        // OpenFile.
        Assert.Equal(UpdatedStatus.FailCanReUpdate, Update(device, IntPtr.Zero, UpdateType.UpdateFW, new List<UpdatingStatus>()));

        var steps = new List<UpdatingStatus>();
        device.SetModelInfo(44, "AUO");
        Assert.Equal(UpdatedStatus.Success, Update(device, IntPtr.Zero, UpdateType.UpdateFW, steps));
        // This sequence has no EEPROM or erase step.
        Assert.Equal(new[] { UpdatingStatus.EnableISP, UpdatingStatus.ScalerProgram, UpdatingStatus.DisableISP, UpdatingStatus.Done }, steps.ToArray());
        Assert.Equal(File.ReadAllBytes(firmware), File.ReadAllBytes(flash));
        Assert.Equal((int)new FileInfo(firmware).Length, device.GetDataSize());
        device.Release();
    }

    [Fact]
    public void NT68500_I2C_UpdatesWithoutBackupAndSetting()
    {
        IDeviceControl device = DeviceFactory.CreateDeviceControl(DeviceFactory.DeviceType.NT68500_I2C);
        Assert.True(device.Initialize());
        string firmware = Firmware(44, "AUO");
        IntPtr data = device.OpenFile(firmware, 44);
        // A panel mismatch makes the check return 0.
        Assert.Equal(0, ((DeviceControl_NT68500_I2C)device).CheckFWFileCorrect(data, "BOE"));

        var steps = new List<UpdatingStatus>();
        device.SetModelInfo(44, "AUO");
        // This update type also ends with Done and writes the whole file.
        Assert.Equal(UpdatedStatus.Success, Update(device, data, UpdateType.UpdateFWWithoutBackupAndSetting, steps));
        Assert.Equal(UpdatingStatus.Done, steps.Last());
        Assert.Equal(File.ReadAllBytes(firmware), File.ReadAllBytes(flash));
        Assert.Equal((int)new FileInfo(firmware).Length, device.GetDataSize());
        device.Release();
    }
}
