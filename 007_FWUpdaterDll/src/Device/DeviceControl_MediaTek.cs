/*
 * Adapts the IDeviceControl calls onto a MediaTek helper object, mostly by forwarding each call
 * directly, while the EDID operations return zero, false or IntPtr.Zero without calling the
 * helper. OpenFile records the firmware path and SetModelInfo records the model index and panel
 * name; the update path reads both, so callers must make those two calls before UpdateFW. An
 * update checks the file, enables ISP, programs the scaler, disables ISP and then waits, raising
 * OnUpdatingStatus before each stage.
 */
using System;
using System.Collections.Generic;

using FWUpdaterDll.Interface;

namespace FWUpdaterDll.Device
{
    class DeviceControl_MediaTek : IDeviceControl
    {
        private string curPanelName = string.Empty;
        /// <summary>
        /// Set by OpenFile and read by CheckFWFileCorrect and UpdateFW, which both ignore the
        /// buffer pointer they are given and work from this path.
        /// </summary>
        private string curPath = string.Empty;
        private MediaTek mediaTek;
        private byte curModelIndex;

        public event EventHandler OnUpdatingStatus;

        public DeviceControl_MediaTek()
        {
            mediaTek = new MediaTek();
        }

        public bool Initialize()
        {
            return mediaTek.Init();
        }

        public bool Release()
        {
            return mediaTek.Release();
        }

        public bool InitMysticDll(int index)
        {
            return mediaTek.InitMysticDll(index);
        }
        public int GetDeviceNumber()
        {
            return mediaTek.GetDeviceNumber();
        }

        public int GetDataSize()
        {
            // The helper's file size is cast to int.
            return (int)mediaTek.GetFileSize();
        }

        public int EnableISP(IntPtr hwnd, int index)
        {
            return mediaTek.Enable_ISP(hwnd, index, false, 0);
        }

        public int DisableISP(IntPtr hwnd, int index)
        {
            // The 15000u argument matches the value used in UpdateFW's disable step.
            return mediaTek.Disable_ISP(hwnd, index, false, 0, 15000u);
        }

        public bool GetFWFileVersion(string path, int index, out int version)
        {
            // Only a helper result of 1 counts as success; the index parameter is not used.
            Int32 result = mediaTek.GetScalerFWFileVersion(path, out version);

            if (result == 1)
                return true;
            else
                return false;
        }
		
        public IntPtr OpenFile(string path, byte model)
        {
            curPath = path;

            return mediaTek.OpenFW(path, model);

        }

        public IntPtr OpenEDIDFile(string path, BackupFuncType type)
        {
            return IntPtr.Zero;
        }
		
        public int CheckFWFileCorrect(IntPtr dataBuffer, string panelName)
        {
            string filePanelName;
            // Fails when the panel-name lookup returns 0 or the name differs from panelName by
            // exact, case-sensitive comparison; dataBuffer is ignored.
            if (mediaTek.GetScalerFWFilePanelName(curPath, out filePanelName) == 0 || filePanelName != panelName)
                return 0;
            return 1;
        }
        public void SetModelInfo(byte modelIndex, string panelName)
        {
            curModelIndex = modelIndex;
            curPanelName = panelName;
        }

        private void clearModelInfo()
        {
            curModelIndex = 0;
            curPanelName = string.Empty;
        }

        public int EDIDBackup(IntPtr hwnd, int index, byte backupSelection, byte setting)
        {
            return 0;
        }
		
        public UpdatedStatus UpdateFW(IntPtr hwnd, IntPtr bufferPtr, int index, UpdateType type, List<PortInfo> EDIDFiles, byte setting, byte backupSelection, DeviceInterfaceType interfaceType)
        {
            // The update type and EDID file list are dropped here.
            return UpdateFW(hwnd, bufferPtr, index, setting, backupSelection, interfaceType);
        }

        private bool UpdateEDIDFiles(IntPtr hwnd, int index, List<PortInfo> files, byte setting)
        {
            return false;
        }

        private UpdatedStatus UpdateFW(IntPtr hwnd, IntPtr bufferPtr, int index, byte setting, byte backupSelection, DeviceInterfaceType interfaceType)
        {
            try
            {
                byte curModelIdx = curModelIndex;
                // Strips NUL characters from both ends, so "ABC\0\0" compares as "ABC".
                string panelName = curPanelName.Trim('\0');
                string path = curPath;

                if (mediaTek.CheckFileCorrect(path, curModelIdx, panelName) == false)
                {
                    Console.WriteLine("CheckFileCorrect fail");
                    return UpdatedStatus.FailCanReUpdate;
                }
                // Model info is cleared only after the check passes, so a failed check keeps it
                // for a retry, but a second update without a new SetModelInfo checks against model
                // 0 and an empty panel name.
                clearModelInfo();

                RaiseStatusEvent(UpdatingStatus.EnableISP);
                // Enable_ISP runs between Acquire and Release calls on FirmwareUpdatorMutex; a
                // zero result from it means failure.
                FirmwareUpdatorMutex.Acquire();
                Int32 result = mediaTek.Enable_ISP(hwnd, index, false, 0);
                FirmwareUpdatorMutex.Release();
                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                Console.WriteLine("EnableISP" + result.ToString());
                Console.WriteLine("ScalerErase");

                RaiseStatusEvent(UpdatingStatus.ScalerProgram);
                if (mediaTek.StartScalerProgram(hwnd, mediaTek.GetFWFile(), index) == 0)
                {
                    // A programming failure returns Fail rather than FailCanReUpdate.
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.DisableISP);
                FirmwareUpdatorMutex.Acquire();
                result = mediaTek.Disable_ISP(hwnd, index, false, 0, 15000u);
                FirmwareUpdatorMutex.Release();
                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                // Blocks the calling thread for a fixed 10 seconds before reporting Done.
                System.Threading.Thread.Sleep(10000);

                RaiseStatusEvent(UpdatingStatus.Done);

                return UpdatedStatus.Success;
            }
            catch
            {
                // Any exception during the sequence becomes Fail.
                return UpdatedStatus.Fail;
            }
        }

        private void RaiseStatusEvent(UpdatingStatus status)
        {
            // The status value is passed as the sender with null event args, so handlers must cast
            // sender to UpdatingStatus.
            if (OnUpdatingStatus != null)
                OnUpdatingStatus(status, null);
        }
    }
}
