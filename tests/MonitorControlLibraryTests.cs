/*
 * Exercises the monitor control library against a native layer steered by environment variables:
 * STUB_MONITOR_COUNT sets how many monitors are reported and STUB_MONITOR_MODE sets the mode
 * reply. ConvertFactory is initialised with a model before it decodes a reply, and its result
 * depends on both the model and the UART version. MonitorHelper keeps a device count that later
 * calls read, so tests that change the count put it back with UpdateDeviceCount in a finally
 * block.
 */
using System;
using MonitorControlLibrary;
using MonitorControlLibrary.Helper;
using MonitorControlLibrary.Helper.ModelType;
using MNTScalerCmdMgr;
using Xunit;
using ModelType = MonitorControlLibrary.MonitorFactory.ModelType;

// The stand-in monitor of stubs/native answers here; tests that change how many are plugged in
// share one collection so that they do not run at the same time.
[Collection("Stand-in monitor")]
public class MonitorControlLibraryTests
{
    [Theory]
    [InlineData(ModelType.MPG27C, '0', '3', 56, 3)]              // an unlisted model falls back to BaseType
    [InlineData(ModelType.MPG27C, '1', '1', 56, 5)]
    [InlineData(ModelType.MPG274URF_QD, '0', '5', 56, 5)]        // BaseTypeV2
    [InlineData(ModelType.MPG274URF_QD, '1', '1', 56, 6)]
    [InlineData(ModelType.MAG323UPF, '1', '7', 56, 11)]          // MAG273CQR
    [InlineData(ModelType.MAG321QR_QD, '1', '1', 55, 5)]         // MAG321QR_QD before UART 56
    [InlineData(ModelType.MAG321QR_QD, '1', '1', 56, 6)]         // and from UART 56 on
    public void ConvertFactory_DecodesTheModeOfEachConverterFamily(ModelType model, char group, char mode, int uart, int expected)
    {
        // Only bytes 8 and 9 of the 11-byte reply are set, to the group and mode characters, so
        // the decoded value rests on those two bytes alone.
        byte[] reply = new byte[11];
        reply[8] = (byte)group;
        reply[9] = (byte)mode;

        // The decode call takes no model, so Init must run first to pick the converter family. For
        // example, MAG321QR_QD with '1','1' gives 5 at UART 55 but 6 at UART 56.
        ConvertFactory.Init((int)model);

        Assert.Equal(expected, ConvertFactory.ConvertCMDByteToValue(reply, uart));
    }

    [Fact]
    public void OLEDCareFactory_KnowsTheOLEDModelsAndTheirFirstUARTVersion()
    {
        // PDS27UD is supported only from UART 58 on, while a model that is not OLED is refused at
        // any version, even 99.
        Assert.True(OLEDCareLibrary.OLEDCareFactory.IsSupportOLEDModel((int)ModelType.PDS27UD));
        Assert.True(OLEDCareLibrary.OLEDCareFactory.IsSupportUARTVersion(58, (int)ModelType.PDS27UD));
        Assert.False(OLEDCareLibrary.OLEDCareFactory.IsSupportUARTVersion(57, (int)ModelType.PDS27UD));
        Assert.False(OLEDCareLibrary.OLEDCareFactory.IsSupportOLEDModel((int)ModelType.MAG274QRF));
        Assert.False(OLEDCareLibrary.OLEDCareFactory.IsSupportUARTVersion(99, (int)ModelType.MAG274QRF));
    }

    [Fact]
    public void BlackListManager_FindsAnAppWhateverItsCase()
    {
        // A full path is accepted as well as a bare file name.
        Assert.True(BlackListManager.CheckAppNameInList("C:\\Games\\Steam.exe"));
        Assert.True(BlackListManager.CheckAppNameInList("battle.net.exe"));
        Assert.False(BlackListManager.CheckAppNameInList("notepad.exe"));
    }

    [Fact]
    public void MonitorHelper_FindsThePluggedInMonitors()
    {
        try
        {
            Environment.SetEnvironmentVariable("STUB_MONITOR_COUNT", "2");
            MonitorHelper.Initialize();
            Assert.True(MonitorHelper.IsDetected());
            Assert.Equal(2, MonitorHelper.GetDeviceCount());
            Assert.Equal(new[] { "VID_1462&PID_3FA4", "VID_0416&PID_5020" }, MonitorHelper.GetDeviceName());

            // one of two unplugged: a supported monitor is still detected
            Environment.SetEnvironmentVariable("STUB_MONITOR_COUNT", "1");
            // CheckDeviceChanged picks up the new count and returns true after each change here;
            // with one of two monitors left, IsDetected stays true.
            Assert.True(MonitorHelper.CheckDeviceChanged());
            Assert.True(MonitorHelper.IsDetected());

            Environment.SetEnvironmentVariable("STUB_MONITOR_COUNT", "0");
            Assert.True(MonitorHelper.CheckDeviceChanged());
            Assert.Equal(0, MonitorHelper.GetDeviceCount());
            Assert.False(MonitorHelper.IsDetected());
        }
        finally
        {
            // Clearing the variable and calling UpdateDeviceCount restores the shared count for
            // the other tests in the collection.
            Environment.SetEnvironmentVariable("STUB_MONITOR_COUNT", null);
            MonitorHelper.UpdateDeviceCount();
        }
    }

    [Fact]
    public void MonitorControl_SendsAValueAndReadsItBack()
    {
        var monitor = MonitorFactory.newInstance();
        bool initialDone = false;
        monitor.OnInitialDone += (s, e) => initialDone = true;

        // OnInitialDone has already fired by the time Initialize returns, so the flag can be
        // checked straight away.
        Assert.True(monitor.Initialize());
        Assert.True(initialDone);
        Assert.Equal(1, monitor.GetMonitors());
        Assert.Equal(new[] { (int)ModelType.MPG273CQRX_QD }, monitor.GetMonitorModelList());
        Assert.Equal(56, monitor.GetUARTVersion(0));
        Assert.Equal("SN001", monitor.GetBarCode(0));

        Assert.True(monitor.SendMonitorCommand(ScalerCommandType.Brightness, 70, 0));
        // The value read back equals the one just sent, and the raw reply has the 11-byte length
        // that ConvertFactory decodes.
        Assert.True(monitor.GetMonitorCommand(ScalerCommandType.Brightness, 0, out int value, out byte[] reply));
        Assert.Equal(70, value);
        Assert.Equal(11, reply.Length);
        Assert.Equal("Brightness", monitor.ConvertCmd(ScalerCommandType.Brightness));
    }

    [Fact]
    public void MonitorControl_RefusesCommandsItCannotSend()
    {
        var monitor = MonitorFactory.newInstance();
        monitor.Initialize();

        // Sending fails for a command type this monitor cannot take, and also for monitor index 3
        // when only one monitor is plugged in.
        Assert.False(monitor.SendMonitorCommand(ScalerCommandType.HDMICEC, 1, 0));
        Assert.False(monitor.SendMonitorCommand(ScalerCommandType.Brightness, 50, 3));
        Assert.Equal(string.Empty, monitor.ConvertCmd(ScalerCommandType.HDMICEC));
    }

    [Fact]
    public void MonitorControl_DecodesTheCurrentModeOfTheModel()
    {
        try
        {
            Environment.SetEnvironmentVariable("STUB_MONITOR_MODE", "11");
            var monitor = MonitorFactory.newInstance();
            monitor.Initialize();

            // model 44 at UART 56 decodes with MAG321QR_QD: professional mode 1 is 6
            Assert.True(monitor.GetMonitorCommand(ScalerCommandType.CurMode, 0, out int mode, out _));
            Assert.Equal(6, mode);
        }
        finally
        {
            // Cleared even on failure so later tests read the default mode.
            Environment.SetEnvironmentVariable("STUB_MONITOR_MODE", null);
        }
    }

    [Fact]
    public void MonitorFactory_GivesNoMonitorWhenNoneIsPluggedIn()
    {
        try
        {
            Environment.SetEnvironmentVariable("STUB_MONITOR_COUNT", "0");
            MonitorHelper.UpdateDeviceCount();
            // With no monitor reported, the factory returns null instead of a monitor object.
            Assert.Null(MonitorFactory.newInstance());
        }
        finally
        {
            Environment.SetEnvironmentVariable("STUB_MONITOR_COUNT", null);
            MonitorHelper.UpdateDeviceCount();
        }
    }
}
