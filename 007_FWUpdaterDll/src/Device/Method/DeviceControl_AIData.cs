/*
 * Implements IDeviceControl by passing device work to a Nuvoton_AIData chip object, and runs the
 * firmware update sequences that UpdateFW picks by UpdateType. Each sequence enables ISP, sets
 * EEPROM write protection, erases and programs the scaler from the chip object's loaded file, then
 * disables ISP, reporting each stage through OnUpdatingStatus before it runs. Some sequences then
 * run an EDID step. The two plain-firmware sequences first check the file against the model index
 * and panel name stored by SetModelInfo, so that call must come before UpdateFW. Several chip
 * calls are wrapped in FirmwareUpdatorMutex.Acquire/Release pairs.
 */
using FWUpdaterDll.Device.Chip;
using FWUpdaterDll.Interface;
using System;
using System.Threading;

namespace FWUpdaterDll.Device.Method
{
    /// <summary>
    /// Holds no device handle of its own: every device operation goes through the nuvoton field,
    /// which also keeps the opened firmware file that the update sequences read back with
    /// GetFWFile.
    /// </summary>
    class DeviceControl_AIData : IDeviceControl
    {
        /// <summary>
        /// Panel name stored by SetModelInfo and read by the two check-interface update sequences;
        /// reset to empty once their file check passes.
        /// </summary>
        private string curPanelName = string.Empty;
        /// <summary>
        /// Model index stored by SetModelInfo for the same file check; reset to 0 together with
        /// curPanelName.
        /// </summary>
        private byte curModelIndex;
        /// <summary>
        /// Created once in the constructor and shared by every method, so the file opened by
        /// OpenFile is the one the update sequences later program.
        /// </summary>
        private Nuvoton_AIData nuvoton;

        /// <summary>
        /// Raised by RaiseStatusEvent with the UpdatingStatus value as the sender, so handlers must
        /// cast sender to read the stage.
        /// </summary>
        public event EventHandler OnUpdatingStatus;

        public DeviceControl_AIData()
        {
            nuvoton = new Nuvoton_AIData();
        }

        public bool Initialize()
        {
            return nuvoton.Init();
        }

        public bool Release()
        {
            return nuvoton.Release();
        }

        public bool InitMysticDll(int index)
        {
            return nuvoton.InitMysticDll(index);
        }
        public int GetDeviceNumber()
        {
            return nuvoton.GetDeviceNumber();
        }
        public int GetDataSize()
        {
            return (int)nuvoton.GetFileSize();
        }

        /// <summary>
        /// Uses fixed arguments (false, 0, 0x00), unlike the update sequences, which pass their own
        /// flag, backup and setting values.
        /// </summary>
        public int EnableISP(IntPtr hwnd, int index)
        {
            return nuvoton.Enable_ISP(hwnd, index, false, 0, 0x00);
        }

        /// <summary>
        /// Uses fixed arguments with 5000 as the last value; the update sequences pass 10000 or
        /// 30000 there.
        /// </summary>
        public int DisableISP(IntPtr hwnd, int index)
        {
            return nuvoton.Disable_ISP(hwnd, index, false, 0x00, 5000);
        }

        /// <summary>
        /// Only a chip result of exactly 1 counts as success; any other value returns false, and
        /// version holds whatever the chip call wrote.
        /// </summary>
        public bool GetFWFileVersion(string path, int index, out int version)
        {
            if (nuvoton.GetScalerFWFileVersion(path, index, out version) == 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the pointer from OpenFW unchanged, and the chip object keeps the file for later
        /// GetFWFile calls.
        /// </summary>
        public IntPtr OpenFile(string path, byte model)
        {
            IntPtr bufferPtr = IntPtr.Zero;
            return nuvoton.OpenFW(path, model);            
        }

        /// <summary>
        /// Returns IntPtr.Zero whatever path and type are given.
        /// </summary>
        public IntPtr OpenEDIDFile(string path, BackupFuncType type)
        {
            IntPtr EDIDfilePtr = IntPtr.Zero;                            
            return EDIDfilePtr;
        }

        /// <summary>
        /// dataBuffer is not passed on; only the panel name reaches the chip check, and its integer
        /// result is returned as is.
        /// </summary>
        public int CheckFWFileCorrect(IntPtr dataBuffer, string panelName)
        {
            return nuvoton.CheckFilePanelName(panelName);                       
        }

        /// <summary>
        /// Must be called before UpdateFW with UpdateType.UpdateFW or
        /// UpdateFWWithoutBackupAndSetting, because those read these values in their file check.
        /// </summary>
        public void SetModelInfo(byte modelIndex, string panelName)
        {
            curModelIndex = modelIndex;
            curPanelName = panelName;
        }

        /// <summary>
        /// Called after a passed file check, so every later update needs a fresh SetModelInfo; a
        /// failed check leaves the values in place for a retry.
        /// </summary>
        private void clearModelInfo()
        {
            curModelIndex = 0;
            curPanelName = string.Empty;
        }
        /// <summary>
        /// Returns 0 without touching the device.
        /// </summary>
        public int EDIDBackup(IntPtr hwnd, int index, byte backupSelection, byte setting)
        {
            return 0;
        }

        /// <summary>
        /// Dispatches on type to one sequence; bufferPtr is used only by the two check-interface
        /// sequences, and EDIDFiles only by the sequences that include an EDID step.
        /// </summary>
        public UpdatedStatus UpdateFW(IntPtr hwnd, IntPtr bufferPtr, int index, UpdateType type, System.Collections.Generic.List<PortInfo> EDIDFiles, byte setting, byte backupSelection, DeviceInterfaceType interfaceType)
        {
            switch (type)
            {                
                case UpdateType.UpdateFWAndEDIDWithoutBackup:
                    return UpdateFW_EDIDWithoutBackup(hwnd, bufferPtr, index, EDIDFiles, setting);                    
                case UpdateType.UpdateFWAndEDIDWithBackupColor:
                    return UpdateFWAndEDIDWithBackupColor(hwnd, bufferPtr, index, EDIDFiles, setting);
                case UpdateType.UpdateFWWithBackupEDIDAndColor:
                    return UpdateFWWithBackupEDIDAndColor(hwnd, bufferPtr, index, setting, backupSelection);
                case UpdateType.UpdateEDID:                    
                    return UpdateEDID(hwnd, index, EDIDFiles, setting);
                case UpdateType.UpdateFW:                    
                    // UpdateFW goes to the sequence that forwards setting and a fixed 0xC0 backup
                    // value to ISP.
                    return UpdateFWWithCheckInterface(hwnd, bufferPtr, index, setting, backupSelection, interfaceType);
                case UpdateType.UpdateFWWithoutBackupAndSetting:
                    // UpdateFWWithoutBackupAndSetting goes to the sequence that sends zero backup
                    // and zero setting to ISP.
                    return UpdateFWWithCheckInterface_WithBackupAndSetting(hwnd, bufferPtr, index, setting, backupSelection, interfaceType);
            }
            // Any UpdateType not listed above ends here and reports Fail without touching the
            // device.
            return UpdatedStatus.Fail;
        }

        /// <summary>
        /// Returns false for any input, so every sequence that reaches its EDID step returns Fail
        /// there.
        /// </summary>
        private bool UpdateEDIDFiles(IntPtr hwnd, int index, System.Collections.Generic.List<PortInfo> files, byte setting)
        {
            return false;
        }

        /// <summary>
        /// Raises EDIDUpdate first; Done is raised only if the EDID step returns true.
        /// </summary>
        private UpdatedStatus UpdateEDID(IntPtr hwnd, int index, System.Collections.Generic.List<PortInfo> EDIDFiles, byte setting)
        {
            try
            {
                RaiseStatusEvent(UpdatingStatus.EDIDUpdate);
                if (!UpdateEDIDFiles(hwnd, index, EDIDFiles, setting))
                {
                    return UpdatedStatus.Fail;
                }
                RaiseStatusEvent(UpdatingStatus.Done);
                return UpdatedStatus.Success;
            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Passes the caller's backupSelection and setting to both ISP calls. A failure at enable
        /// ISP, write protection or disable ISP gives FailCanReUpdate, while a failure during erase
        /// or program gives Fail.
        /// </summary>
        private UpdatedStatus UpdateFWWithBackupEDIDAndColor(IntPtr hwnd, IntPtr bufferPtr, int index, byte setting, byte backupSelection)
        {
            try
            {
                RaiseStatusEvent(UpdatingStatus.EnableISP);

                // Only enable and disable ISP run under FirmwareUpdatorMutex here; the
                // write-protect, erase and program calls run outside it.
                FirmwareUpdatorMutex.Acquire();
                int result = nuvoton.Enable_ISP(hwnd, index, true, backupSelection, setting);
                FirmwareUpdatorMutex.Release();
                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
                // The firmware file is read from the chip object on each call, so it is the one
                // last loaded through OpenFile.
                if (nuvoton.StartEEPROM_WP(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerErase);
                // From erase onward a failure returns plain Fail instead of FailCanReUpdate.
                if (nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerProgram);
                if (nuvoton.StartScalerProgram(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.DisableISP);
                FirmwareUpdatorMutex.Acquire();
                // Disable ISP here gets 30000 as its last argument, compared with 5000 in
                // DisableISP and 10000 in the no-backup sequence.
                result = nuvoton.Disable_ISP(hwnd, index, true, backupSelection, 30000);
                FirmwareUpdatorMutex.Release();
                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.Done);
                return UpdatedStatus.Success;

            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Same firmware steps as the backup sequence but with backup value 0, followed by an EDID
        /// step after ISP is disabled.
        /// </summary>
        private UpdatedStatus UpdateFWAndEDIDWithBackupColor(IntPtr hwnd, IntPtr bufferPtr, int index, System.Collections.Generic.List<PortInfo> EDIDFiles, byte setting)
        {
            try
            {
                RaiseStatusEvent(UpdatingStatus.EnableISP);

                FirmwareUpdatorMutex.Acquire();
                int result = nuvoton.Enable_ISP(hwnd, index, true, 0, setting);
                FirmwareUpdatorMutex.Release();
                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
                if (nuvoton.StartEEPROM_WP(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerErase);
                if (nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerProgram);
                if (nuvoton.StartScalerProgram(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.DisableISP);
                FirmwareUpdatorMutex.Acquire();
                result = nuvoton.Disable_ISP(hwnd, index, true, 0, 30000);
                FirmwareUpdatorMutex.Release();
                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                // The EDID step runs only after disable ISP has returned a nonzero result.
                RaiseStatusEvent(UpdatingStatus.EDIDUpdate);
                if (!UpdateEDIDFiles(hwnd, index, EDIDFiles, setting))
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.Done);
                return UpdatedStatus.Success;

            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Runs without the backup flag (false, 0x00) in both ISP calls and waits between disabling
        /// ISP and the EDID step.
        /// </summary>
        private UpdatedStatus UpdateFW_EDIDWithoutBackup(IntPtr hwnd, IntPtr bufferPtr, int index, System.Collections.Generic.List<PortInfo> EDIDFiles, byte setting)
        {
            try
            {
                RaiseStatusEvent(UpdatingStatus.EnableISP);

                int result = nuvoton.Enable_ISP(hwnd, index, false, 0x00, setting);
                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
                if (nuvoton.StartEEPROM_WP(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerErase);
                if (nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.ScalerProgram);
                if (nuvoton.StartScalerProgram(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.DisableISP);
                // Uses 10000 as the last argument, while the backup sequences pass 30000.
                result = nuvoton.Disable_ISP(hwnd, index, false, 0x00, 10000);

                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }

                // Blocks the calling thread for 30 seconds after ISP is disabled and before the
                // EDID step begins.
                System.Threading.Thread.Sleep(30000);

                RaiseStatusEvent(UpdatingStatus.EDIDUpdate);
                if (!UpdateEDIDFiles(hwnd, index, EDIDFiles, setting))
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.Done);
                return UpdatedStatus.Success;

            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Checks the file, chooses the chip interface, then runs the firmware steps with the
        /// backup flag set; setting is forwarded, but the backup value is a fixed 0xC0 and
        /// backupSelection is not used.
        /// </summary>
        private UpdatedStatus UpdateFWWithCheckInterface(IntPtr hwnd, IntPtr bufferPtr, int index, byte setting, byte backupSelection, DeviceInterfaceType interfaceType)
        {
            try
            {
                byte model = this.curModelIndex;
                string panelname = this.curPanelName;
                // Runs before any status event, so a file mismatch returns FailCanReUpdate without
                // notifying subscribers.
                if (nuvoton.CheckFileCorrect(bufferPtr, model, panelname) == 0)
                {
                    System.Console.WriteLine("CheckFileCorrect fail");
                    return UpdatedStatus.FailCanReUpdate;
                }
                clearModelInfo();

                byte result1 = 0;
                // Only I2C and UART force an interface. Auto chooses from the hardware version,
                // and None or any other value leaves the current interface as it is.
                switch (interfaceType)
                {
                    case DeviceInterfaceType.Auto:
                        {
                            FirmwareUpdatorMutex.Acquire();
                            result1 = nuvoton.GetHWVersion(index);
                            FirmwareUpdatorMutex.Release();
                            // Hardware version 1 or 2 selects 0x01, the same code the I2C case
                            // uses, and version 0 selects 0x00 as UART does. For example, a
                            // version of 3 matches neither branch, so SetInterface is not called.
                            if (result1 == 0x1 || result1 == 0x2)
                            {
                                FirmwareUpdatorMutex.Acquire();
                                nuvoton.SetInterface(index, 0x01, out result1);
                                FirmwareUpdatorMutex.Release();
                            }
                            else if (result1 == 0x0)
                            {
                                FirmwareUpdatorMutex.Acquire();
                                nuvoton.SetInterface(index, 0x00, out result1);
                                FirmwareUpdatorMutex.Release();
                            }
                            break;
                        }
                    case DeviceInterfaceType.I2C:
                        {
                            result1 = 0x01;
                            FirmwareUpdatorMutex.Acquire();
                            nuvoton.SetInterface(index, 0x01, out result1);
                            FirmwareUpdatorMutex.Release();
                            break;
                        }
                    case DeviceInterfaceType.UART:
                        {
                            result1 = 0x00;
                            FirmwareUpdatorMutex.Acquire();
                            nuvoton.SetInterface(index, 0x00, out result1);
                            FirmwareUpdatorMutex.Release();
                            break;
                        }
                    // None skips every SetInterface call, including the reset after ISP is
                    // disabled.
                    case DeviceInterfaceType.None:
                        break;
                }

                RaiseStatusEvent(UpdatingStatus.EnableISP);

                FirmwareUpdatorMutex.Acquire();
                // Backup value 0xC0 and the caller's setting go to both enable and disable ISP in
                // this sequence.
                int result = nuvoton.Enable_ISP(hwnd, index, true, 0xC0, setting);
                FirmwareUpdatorMutex.Release();
                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                System.Console.WriteLine("EnableISP" + result.ToString());

                RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
                if (nuvoton.StartEEPROM_WP(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                System.Console.WriteLine("EEPROM_WP");
                RaiseStatusEvent(UpdatingStatus.ScalerErase);
                if (nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }
                System.Console.WriteLine("ScalerErase");
                // Runs on the loaded file after a successful erase and before programming; the
                // sequence goes on whatever it returns.
                nuvoton.CheckAIData(nuvoton.GetFWFile());

                RaiseStatusEvent(UpdatingStatus.ScalerProgram);
                if (nuvoton.StartScalerProgram(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.DisableISP);
                FirmwareUpdatorMutex.Acquire();
                result = nuvoton.Disable_ISP(hwnd, index, true, 0xC0, 30000);
                FirmwareUpdatorMutex.Release();
                // After I2C was forced, the interface goes back to 0x00. This runs before the
                // disable result is checked, so it still happens when disable ISP returned 0.
                if (interfaceType == DeviceInterfaceType.I2C)
                {
                    FirmwareUpdatorMutex.Acquire();
                    nuvoton.SetInterface(index, 0x00, out result1);
                    FirmwareUpdatorMutex.Release();
                }
                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                // Waits 10 seconds after a successful disable before raising Done.
                System.Threading.Thread.Sleep(10000);
                RaiseStatusEvent(UpdatingStatus.Done);

                return UpdatedStatus.Success;

            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Same as the check-interface sequence, except that both ISP calls get false and a zero
        /// backup value, and enable ISP also gets a zero setting, so backupSelection and setting
        /// are ignored. It also has no AI data check between erase and program.
        /// </summary>
        private UpdatedStatus UpdateFWWithCheckInterface_WithBackupAndSetting(IntPtr hwnd, IntPtr bufferPtr, int index, byte setting, byte backupSelection, DeviceInterfaceType interfaceType)
        {
            try
            {
                byte model = this.curModelIndex;
                string panelname = this.curPanelName;
                if (nuvoton.CheckFileCorrect(bufferPtr, model, panelname) == 0)
                {
                    System.Console.WriteLine("CheckFileCorrect fail");
                    return UpdatedStatus.FailCanReUpdate;
                }
                clearModelInfo();

                byte result1 = 0;
                switch (interfaceType)
                {
                    case DeviceInterfaceType.Auto:
                        {
                            FirmwareUpdatorMutex.Acquire();
                            result1 = nuvoton.GetHWVersion(index);
                            FirmwareUpdatorMutex.Release();
                            if (result1 == 0x1 || result1 == 0x2)
                            {
                                FirmwareUpdatorMutex.Acquire();
                                nuvoton.SetInterface(index, 0x01, out result1);
                                FirmwareUpdatorMutex.Release();
                            }
                            else if (result1 == 0x0)
                            {
                                FirmwareUpdatorMutex.Acquire();
                                nuvoton.SetInterface(index, 0x00, out result1);
                                FirmwareUpdatorMutex.Release();
                            }
                            break;
                        }
                    case DeviceInterfaceType.I2C:
                        {
                            result1 = 0x01;
                            FirmwareUpdatorMutex.Acquire();
                            nuvoton.SetInterface(index, 0x01, out result1);
                            FirmwareUpdatorMutex.Release();
                            break;
                        }
                    case DeviceInterfaceType.UART:
                        {
                            result1 = 0x00;
                            FirmwareUpdatorMutex.Acquire();
                            nuvoton.SetInterface(index, 0x00, out result1);
                            FirmwareUpdatorMutex.Release();
                            break;
                        }
                    case DeviceInterfaceType.None:
                        break;
                }

                RaiseStatusEvent(UpdatingStatus.EnableISP);

                FirmwareUpdatorMutex.Acquire();
                // The setting argument is a fixed 0 here, so the caller's setting has no effect in
                // this sequence.
                int result = nuvoton.Enable_ISP(hwnd, index, false, 0x0, 0);
                FirmwareUpdatorMutex.Release();
                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                System.Console.WriteLine("EnableISP" + result.ToString());

                RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
                if (nuvoton.StartEEPROM_WP(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                System.Console.WriteLine("EEPROM_WP");
                RaiseStatusEvent(UpdatingStatus.ScalerErase);
                if (nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }
                System.Console.WriteLine("ScalerErase");

                RaiseStatusEvent(UpdatingStatus.ScalerProgram);
                if (nuvoton.StartScalerProgram(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.DisableISP);
                FirmwareUpdatorMutex.Acquire();
                result = nuvoton.Disable_ISP(hwnd, index, false, 0x0, 30000);
                FirmwareUpdatorMutex.Release();
                // Returns the interface to 0x00 only when I2C was forced, before the disable
                // result is checked, as in the other check-interface sequence.
                if (interfaceType == DeviceInterfaceType.I2C)
                {
                    FirmwareUpdatorMutex.Acquire();
                    nuvoton.SetInterface(index, 0x00, out result1);
                    FirmwareUpdatorMutex.Release();
                }
                if (result == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                // Same 10-second wait after a successful disable as the other check-interface
                // sequence.
                System.Threading.Thread.Sleep(10000);
                RaiseStatusEvent(UpdatingStatus.Done);

                return UpdatedStatus.Success;

            }
            catch
            {
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached. Handlers run synchronously on the updating
        /// thread, so a slow handler delays the next device step.
        /// </summary>
        private void RaiseStatusEvent(UpdatingStatus status)
        {
            if (OnUpdatingStatus != null)
            {
                // The status is passed as the sender with null event args; no EventArgs instance
                // carries it.
                OnUpdatingStatus(status, null);
            }
        }              
    }
}
