using System;
using System.Threading;
using MonitorMicroKeyDetector;
using OLEDCareLibrary;

// Feeds OLED care results to the command executor and prints the commands it hands on: none while
// it is stopped or the session is disconnected, the newest one once it runs.
class Program
{
    static void Main()
    {
        var executor = new OLEDCareCMDExecutor();
        executor.OnSetOLEDCMD += (index, result) => Console.WriteLine($"  handed on: monitor {index}, {result}");
        executor.Init();

        Send(executor, "stopped", 1, OLEDEventMessage.ResultMsgFormPopup_Cancel);
        executor.Start();
        executor.ChangeSessionState(false);
        Send(executor, "disconnected", 1, OLEDEventMessage.ResultMsgFormPopup_Later);
        executor.ChangeSessionState(true);
        Send(executor, "running", 1, OLEDEventMessage.ResultMsgFormPopup_Execute);
        Send(executor, "running", 2, OLEDEventMessage.EventMsgShortTimeFromUI);
        executor.Dispose();
    }

    static void Send(OLEDCareCMDExecutor executor, string state, int index, OLEDEventMessage result)
    {
        Console.WriteLine($"{state}: monitor {index}, {result}");
        executor.EventChanged(index, result);
        Thread.Sleep(300);
    }
}
