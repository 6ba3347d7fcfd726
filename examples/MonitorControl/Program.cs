/*
 * Works on monitor index 0 throughout. The first model in the list gives the number that is
 * printed as a ModelType name and passed to both OLED care checks, together with the UART version
 * of index 0.
 */
using System;
using MNTScalerCmdMgr;
using MonitorControlLibrary;
using OLEDCareLibrary;

// Finds the monitor, sets its brightness and reads it back, reads the current mode and asks
// OLEDCareFactory whether the model has OLED care.
class Program
{
    static void Main()
    {
        var monitor = MonitorFactory.newInstance();
        if (monitor == null || !monitor.Initialize())
        {
            Console.WriteLine("No monitor found");
            return;
        }

        // Throws if Initialize succeeds but the model list is empty.
        int model = monitor.GetMonitorModelList()[0];
        int uart = monitor.GetUARTVersion(0);
        Console.WriteLine($"Monitors: {monitor.GetMonitors()}, model {(MonitorFactory.ModelType)model}, UART {uart}, serial {monitor.GetBarCode(0)}");

        monitor.SendMonitorCommand(ScalerCommandType.Brightness, 70, 0);
        // The brightness is read back after 70 is sent, so the printed value shows what the
        // monitor now reports; the second out value is discarded.
        monitor.GetMonitorCommand(ScalerCommandType.Brightness, 0, out int brightness, out _);
        Console.WriteLine($"{monitor.ConvertCmd(ScalerCommandType.Brightness)}: {brightness}");

        monitor.GetMonitorCommand(ScalerCommandType.CurMode, 0, out int mode, out _);
        Console.WriteLine($"Current mode: {mode}");

        // && stops at the model check, so the UART version is checked only for a model that is
        // supported.
        Console.WriteLine($"OLED care: {OLEDCareFactory.IsSupportOLEDModel(model) && OLEDCareFactory.IsSupportUARTVersion(uart, model)}");
        monitor.Release();
    }
}
