/*
 * Drives firmware and EDID updates on attached devices through one Nuvoton instance. The simple
 * public methods pass their calls straight through to it. UpdateFW picks a step sequence by
 * UpdateType. Each sequence raises OnUpdatingStatus before every step and stops at the first step
 * that returns 0, reporting Fail or FailCanReUpdate depending on which step failed.
 * FirmwareUpdatorMutex is taken around the ISP enable and disable calls in the backup sequences,
 * and around each whole batch of EDID writes.
 */
using FWUpdaterDll.Interface;
using System;
using System.Collections.Generic;
using System.Threading;

namespace FWUpdaterDll.Device
{
    internal class DeviceControl : IDeviceControl
    {
        /// <summary>
        /// Created once in the constructor; every device call in this class goes through this one
        /// instance.
        /// </summary>
        private Nuvoton nuvoton;

        /// <summary>
        /// Set by SetModelInfo and reset to empty and 0 by OpenFile.
        /// </summary>
        private string curPanelName = string.Empty;
        private byte curModelIndex = 0;

        /// <summary>
        /// Raised with a boxed UpdatingStatus as the sender and null event args, so handlers must
        /// cast the sender to read the step.
        /// </summary>
        public event EventHandler OnUpdatingStatus;

        public DeviceControl()
        {
            this.nuvoton = new Nuvoton();
        }

        public bool Initialize()
        {
            return this.nuvoton.Init();
        }

        public bool Release()
        {
            return this.nuvoton.Release();
        }

        public int GetDeviceNumber()
        {
            return this.nuvoton.GetDeviceNumber();
        }

        public int GetDataSize()
        {
            return this.nuvoton.GetFileSize();
        }

        public int EnableISP(IntPtr hwnd, int index)
        {
            // Plain ISP entry: the backup flag is off and both trailing byte arguments are 0,
            // unlike the update sequences, which pass the caller's setting.
            return this.nuvoton.Enable_ISP(hwnd, index, false, 0, 0);
        }

        public int DisableISP(IntPtr hwnd, int index)
        {
            // The last argument here is 5000, while the update sequences pass 30000 (backup) or
            // 10000 (no backup) in the same position.
            return this.nuvoton.Disable_ISP(hwnd, index, false, 0, 5000);
        }

        public IntPtr OpenFile(string path, byte model)
        {
            IntPtr result = nuvoton.OpenFW(path, model);
            // Model info is cleared after every open, so SetModelInfo must be called after
            // OpenFile for its values to remain set.
            this.clearModelInfo();

            return result;
        }

        public IntPtr OpenEDIDFile(string path, BackupFuncType type)
        {
            return nuvoton.OpenEDID(path, type);
        }

        public void SetModelInfo(byte modelIndex, string panelName)
        {
            this.curModelIndex = modelIndex;
            this.curPanelName = panelName;
        }

        private void clearModelInfo()
        {
            this.curModelIndex = 0;
            this.curPanelName = string.Empty;
        }

        public int EDIDBackup(IntPtr hwnd, int index, byte backupSelection, byte setting)
        {
            // hwnd is passed by ref from the parameter copy, so any change the callee makes is not
            // visible to the caller.
            return this.nuvoton.StartEDIDBackup(ref hwnd, index, backupSelection, setting);
        }

        public UpdatedStatus UpdateFW(IntPtr hwnd, IntPtr bufferPtr, int index, UpdateType type, List<PortInfo> EDIDFiles, byte setting, byte backupSelection, DeviceInterfaceType interfaceType)
        {
            // UpdateType.UpdateFW runs the same backup sequence as UpdateFWWithBackupEDIDAndColor.
            // None and UpdateFWWithoutBackupAndSetting reach the default branch and return Fail
            // without touching the device.
            switch (type)
            {
                case UpdateType.UpdateFWAndEDIDWithoutBackup: return this.UpdateFW_EDIDWithoutBackup(hwnd, bufferPtr, index, EDIDFiles, setting);
                case UpdateType.UpdateFWAndEDIDWithBackupColor: return this.UpdateFWAndEDIDWithBackupColor(hwnd, bufferPtr, index, EDIDFiles, setting);
                case UpdateType.UpdateFWWithBackupEDIDAndColor: return this.UpdateFWWithBackupEDIDAndColor(hwnd, bufferPtr, index, setting, backupSelection);
                case UpdateType.UpdateEDID: return this.UpdateEDID(hwnd, index, EDIDFiles, setting);
                case UpdateType.UpdateFW: return this.UpdateFWWithBackupEDIDAndColor(hwnd, bufferPtr, index, setting, backupSelection);
                default: return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Writes each port's EDID in list order while holding the mutex for the whole batch, and
        /// stops at the first write that returns 0. An empty list returns true without any device
        /// call. The finally block releases the mutex on every exit, including the early returns
        /// and any swallowed exception.
        /// </summary>
        private bool UpdateEDIDFiles(IntPtr hwnd, int index, List<PortInfo> files, byte setting)
        {
            try
            {
                FirmwareUpdatorMutex.Acquire();

                foreach (PortInfo file in files)
                {
                    // The port type goes to the device as its enum number, for example
                    // BackupFuncType.DP1 becomes 2.
                    if (this.nuvoton.StartEDIDUpdate(ref hwnd, index, (int)file.Type, file.DataPtr, setting) == 0)
                    {
                        Console.WriteLine($"EDID failed:{file.Type} {file.DataPtr}");
                        return false;
                    }

                    Console.WriteLine($"EDID success:{file.Type} {file.DataPtr}");
                }

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                FirmwareUpdatorMutex.Release();
            }
        }

        /// <summary>
        /// EDID-only path with no ISP steps. On failure it returns without raising Done, so
        /// listeners last see EDIDUpdate.
        /// </summary>
        private UpdatedStatus UpdateEDID(IntPtr hwnd, int index, List<PortInfo> EDIDFiles, byte setting)
        {
            try
            {
                this.RaiseStatusEvent(UpdatingStatus.EDIDUpdate);
                if (!this.UpdateEDIDFiles(hwnd, index, EDIDFiles, setting))
                {
                    return UpdatedStatus.Fail;
                }

                this.RaiseStatusEvent(UpdatingStatus.Done);

                return UpdatedStatus.Success;
            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Sequence: enable ISP with backup on, then EEPROM_WP, erase, program, and disable ISP. A
        /// failure at enable, EEPROM_WP or disable returns FailCanReUpdate. A failure at erase or
        /// program returns Fail, because by then the scaler contents have been changed.
        /// </summary>
        private UpdatedStatus UpdateFWWithBackupEDIDAndColor(IntPtr hwnd, IntPtr bufferPtr, int index, byte setting, byte backupSelection)
        {
            try
            {
                this.RaiseStatusEvent(UpdatingStatus.EnableISP);

                // The mutex is held only for the enable call and is released before the result is
                // checked, so a failed enable leaves it free.
                FirmwareUpdatorMutex.Acquire();
                int result1 = this.nuvoton.Enable_ISP(hwnd, index, true, backupSelection, setting);
                FirmwareUpdatorMutex.Release();

                if (result1 == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                this.RaiseStatusEvent(UpdatingStatus.EEPROM_WP);

                // Unlike the ISP calls, the EEPROM, erase and program steps run without the mutex.
                if (this.nuvoton.StartEEPROM_WP(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                this.RaiseStatusEvent(UpdatingStatus.ScalerErase);

                if (this.nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                this.RaiseStatusEvent(UpdatingStatus.ScalerProgram);

                if (this.nuvoton.StartScalerProgram(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                this.RaiseStatusEvent(UpdatingStatus.DisableISP);

                FirmwareUpdatorMutex.Acquire();
                int result2 = this.nuvoton.Disable_ISP(hwnd, index, true, backupSelection, 30000);
                FirmwareUpdatorMutex.Release();
                if (result2 == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                this.RaiseStatusEvent(UpdatingStatus.Done);

                return UpdatedStatus.Success;
            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Same steps and failure mapping as the backup sequence, but backupSelection is fixed at
        /// 0. After ISP is disabled it also writes the EDID files, and a failure there returns
        /// Fail.
        /// </summary>
        private UpdatedStatus UpdateFWAndEDIDWithBackupColor(IntPtr hwnd, IntPtr bufferPtr, int index, List<PortInfo> EDIDFiles, byte setting)
        {
            try
            {
                this.RaiseStatusEvent(UpdatingStatus.EnableISP);

                FirmwareUpdatorMutex.Acquire();
                int result1 = this.nuvoton.Enable_ISP(hwnd, index, true, 0, setting);
                FirmwareUpdatorMutex.Release();

                if (result1 == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                this.RaiseStatusEvent(UpdatingStatus.EEPROM_WP);

                if (this.nuvoton.StartEEPROM_WP(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                this.RaiseStatusEvent(UpdatingStatus.ScalerErase);

                if (this.nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                this.RaiseStatusEvent(UpdatingStatus.ScalerProgram);

                if (this.nuvoton.StartScalerProgram(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                this.RaiseStatusEvent(UpdatingStatus.DisableISP);

                FirmwareUpdatorMutex.Acquire();
                // Uses the same 30000 last argument as the other backup sequence, with the backup
                // flag set.
                int result2 = this.nuvoton.Disable_ISP(hwnd, index, true, 0, 30000);
                FirmwareUpdatorMutex.Release();

                if (result2 == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                this.RaiseStatusEvent(UpdatingStatus.EDIDUpdate);

                if (!this.UpdateEDIDFiles(hwnd, index, EDIDFiles, setting))
                {
                    return UpdatedStatus.Fail;
                }

                this.RaiseStatusEvent(UpdatingStatus.Done);

                return UpdatedStatus.Success;
            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Non-backup sequence: the ISP calls pass backup off and take no mutex. Only the EDID
        /// batch after the firmware write is serialized.
        /// </summary>
        private UpdatedStatus UpdateFW_EDIDWithoutBackup(IntPtr hwnd, IntPtr bufferPtr, int index, List<PortInfo> EDIDFiles, byte setting)
        {
            try
            {
                this.RaiseStatusEvent(UpdatingStatus.EnableISP);

                if (this.nuvoton.Enable_ISP(hwnd, index, false, 0, setting) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                this.RaiseStatusEvent(UpdatingStatus.EEPROM_WP);

                if (this.nuvoton.StartEEPROM_WP(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                this.RaiseStatusEvent(UpdatingStatus.ScalerErase);

                if (this.nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                this.RaiseStatusEvent(UpdatingStatus.ScalerProgram);

                if (this.nuvoton.StartScalerProgram(hwnd, bufferPtr, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                this.RaiseStatusEvent(UpdatingStatus.DisableISP);

                // The last argument is 10000 here, compared with 30000 in the backup sequences.
                if (this.nuvoton.Disable_ISP(hwnd, index, false, 0, 10000) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                // Blocks the calling thread for 30 seconds before the EDID writes. No event is
                // raised during the wait, so listeners still see DisableISP.
                Thread.Sleep(30000);

                this.RaiseStatusEvent(UpdatingStatus.EDIDUpdate);

                if (!this.UpdateEDIDFiles(hwnd, index, EDIDFiles, setting))
                {
                    return UpdatedStatus.Fail;
                }

                this.RaiseStatusEvent(UpdatingStatus.Done);

                return UpdatedStatus.Success;
            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Runs handlers synchronously on the updating thread, so a slow handler delays the next
        /// device step. The null check skips the raise when there are no subscribers.
        /// </summary>
        private void RaiseStatusEvent(UpdatingStatus status)
        {
            if (this.OnUpdatingStatus != null)
            {
                this.OnUpdatingStatus(status, null);
            }
        }
    }
}
