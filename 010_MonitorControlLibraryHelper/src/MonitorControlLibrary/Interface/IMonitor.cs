using System;
using System.Collections.Generic;
using CommandType = MNTScalerCmdMgr.ScalerCommandType;

namespace MonitorControlLibrary.Interface
{
    public interface IMonitor
    {
        event EventHandler OnInitialDone;
        event EventHandler OnGetModelFail;
        bool SendMonitorCommand(CommandType type, int value, int index);
        bool GetMonitorCommand(CommandType type, int index, out int value, out Byte[] cmdByte);
        string ConvertCmd(CommandType type);
        int GetMonitors();
        string GetBarCode(int index);
        bool InitMonitor(int number);
        List<int> GetMonitorModelList();
        int GetUARTVersion(int index);
        string GetPanelName(int index);
        bool Initialize();
        bool Release();

    }
}
