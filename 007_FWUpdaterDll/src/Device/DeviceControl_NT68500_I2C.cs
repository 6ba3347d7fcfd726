/*
 * Adapts a scaler chip helper object to the IDeviceControl interface. Setup, device selection,
 * file and single ISP calls go straight through to the helper, and UpdateFW runs multi-step update
 * sequences on top of it, choosing one by UpdateType. Each sequence raises OnUpdatingStatus before
 * every step, then enters ISP mode, write-protects the EEPROM, erases and programs the scaler with
 * the firmware returned by GetFWFile, and leaves ISP mode. The first step that returns zero ends
 * the sequence with Fail or FailCanReUpdate. The model index and panel name stored by SetModelInfo
 * stay in fields until an interface-checking sequence reads them for its file check and clears
 * them. Interface selection, and the ISP enable and disable calls in every sequence except
 * UpdateFW_EDIDWithoutBackup, are bracketed by FirmwareUpdatorMutex Acquire and Release.
 */
using FWUpdaterDll;
using FWUpdaterDll.Interface;
using System;
using System.Collections.Generic;










namespace FWUpdaterDll.Device
{
    /// <summary>
    /// This is NT68500 Device control
    /// Device I/F = I2C / GPIO / USB(Bulk-out)
    /// </summary>
    internal class DeviceControl_NT68500_I2C : IDeviceControl
    {
        #region parameters

        /// <summary>
        /// The one helper instance that every device call in this class goes through; it is
        /// assigned in the constructor and never replaced.
        /// </summary>
        private Nuvoton_NT68500_I2C nuvoton;
        /// <summary>
        /// Holds the model index and panel name given to SetModelInfo; only the two
        /// interface-checking update flows read them, and they reset them after a passing file
        /// check.
        /// </summary>
        private byte curModelIndex;
        private string curPanelName = string.Empty;        
        #endregion parameters

        #region constructors                

        /// <summary>
        /// Constructors
        /// </summary>        
        public DeviceControl_NT68500_I2C()
        {
            // Only constructs the helper; its own Init runs later, when Initialize is called.
            nuvoton = new Nuvoton_NT68500_I2C();
          
        }
        #endregion constructors
        #region public methods

        /// <summary>
        /// Initial Mystic API. Execute only once when Application starts
        /// </summary>
        /// <returns>
        /// 1: success
        /// 0: failure
        /// </returns>
        public bool Initialize()
        {
            // Returns the helper's Init result unchanged.
            return nuvoton.Init();
        }

        /// <summary>
        /// Release Mystic API. Execute only once when Application ends
        /// </summary>
        public bool Release()
        {
            // Returns the helper's Release result unchanged.
            return nuvoton.Release();
        }

        /// <summary>
        /// Select device
        /// </summary>
        /// <param name="index">device Index</param>
        /// <returns>
        ///1: success
        ///0: failure
        /// </returns>
        public bool InitMysticDll(int index)
        {
            // Forwards the index to the helper, which selects the device; the result is passed
            // back as is.
            return nuvoton.InitMysticDll(index);
        }

        /// <summary>
        /// Get device number 
        /// </summary>
        /// <returns>device number.</returns>
        public int GetDeviceNumber()
        {
            // The count comes straight from the helper; index arguments elsewhere in this class
            // refer to devices within it.
            return nuvoton.GetDeviceNumber();
        }
        /// <summary>
        /// Get file size
        /// </summary>
        /// <returns>return file size</returns>
        public int GetDataSize()
        {
            // Converts the helper's file size to int to match the interface's return type.
            return (int)nuvoton.GetFileSize();
        }        

        /// <summary>
        /// Enable ISP mode.
        /// </summary>
        /// <param name="hwnd">windows handle</param>
        /// <param name="index">device index</param>
        /// <returns>
        /// 1: success
        /// 0: failure
        /// </returns>
        public int EnableISP(IntPtr hwnd, int index)
        {
            // Uses the same helper call as the update flows, but with the flag false and both
            // trailing arguments 0. The update flows pass a setting or backup selection in those
            // positions.
            return nuvoton.Enable_ISP(hwnd, index, false, 0, 0);
        }

        /// <summary>
        /// Disable ISP mode (exit ISP Mode / reset IC)
        /// </summary>
        /// <param name="hwnd">windows handle</param>
        /// <param name="index">device index</param>
        /// <returns>
        /// 1: success
        /// 0: failure
        /// </returns>
        public int DisableISP(IntPtr hwnd, int index)
        {            
            // The last argument is 5000 here; the update flows pass 10000 or 30000 in the same
            // position.
            return nuvoton.Disable_ISP(hwnd, index, false, 0, 5000);// default 5000
        }

        /// <summary>
        /// Only a helper result of exactly 1 counts as success, so 0 and any other code return
        /// false; version holds whatever the helper wrote to it.
        /// </summary>
        public bool GetFWFileVersion(string path, int index, out int version)
        {
            if (nuvoton.GetScalerFWFileVersion(path, index, out version) == 1)
                return true;
            return false;

        }

        /// <summary>
        /// Open FW firmware file
        /// </summary>
        /// <param name="path">file path</param>
        /// <param name="model">model</param>
        /// <returns>
        /// buffer pointer
        /// </returns>
        public IntPtr OpenFile(string path, byte model)
        {            
            IntPtr buffer = IntPtr.Zero;
            // The initial IntPtr.Zero is replaced at once, so the caller receives exactly the
            // pointer the helper's OpenFW returns.
            buffer = nuvoton.OpenFW(path, model);

            return buffer;
        }

        // 23-05-12 add for edid backup
        public IntPtr OpenEDIDFile(string path, BackupFuncType type)
        {            
            IntPtr buffer = IntPtr.Zero;

            return buffer;
        }

        /// <summary>
        /// Check file is correct
        /// </summary>
        /// <param name="dataBuffer">buffer pointer</param>
        /// <param name="panelName">panel name</param>
        /// <returns>
        /// TRUE: correct
        /// FALSE: incorrect
        /// </returns>
        public int CheckFWFileCorrect(IntPtr dataBuffer, string panelName)
        {
            // The helper makes this check from the panel name alone, and its int result is
            // returned without change.
            return nuvoton.CheckFilePanelName(panelName);
        }

        /// <summary>
        /// Call this before each UpdateType.UpdateFW or UpdateFWWithoutBackupAndSetting run. Those
        /// flows read these values for CheckFileCorrect and clear them once the check passes.
        /// </summary>
        public void SetModelInfo(byte modelIndex, string panelName)
        {
            curModelIndex = modelIndex;
            curPanelName = panelName;
        }
        /// <summary>
        /// Puts back the default state of index 0 and an empty name. It is called only after a
        /// passing check, so after a failed check the values stay in place for a retry.
        /// </summary>
        private void clearModelInfo()
        {
            curModelIndex = 0;
            curPanelName = string.Empty;
        }

        /// <summary>
        /// EDID backup. Not supported by this device.
        /// </summary>
        /// <param name="hwnd">windows handle</param>
        /// <param name="index">device index</param>
        /// <param name="backupSelection">backup selection</param>
        /// <param name="setting">setting</param>
        /// <returns>
        /// always 0
        /// </returns>
        public int EDIDBackup(IntPtr hwnd, int index, byte backupSelection, byte setting)
        {
            
            return 0;
        }

        /// <summary>
        /// Update FW. Contain EDID backup/ FW update/ EDID update.
        /// </summary>
        /// <param name="hwnd">windows handle</param>
        /// <param name="bufferPtr">FW firmware buffer</param>
        /// <param name="index">device index</param>
        /// <param name="interfaceType">Device interface type</param>
        /// <param name="type ">@see FirmwareUpdator.UpdateType</param>
        /// <returns>
        /// TRUE: success
        /// FALSE : failure
        /// </returns>

        public UpdatedStatus UpdateFW(IntPtr hwnd, IntPtr bufferPtr, int index, UpdateType type, List<PortInfo> EDIDFiles, byte setting, byte backupSelection, DeviceInterfaceType interfaceType)
        {
            // Each UpdateType goes to exactly one flow. Only the two interface-checking flows use
            // interfaceType, and EDIDFiles reaches only the three flows that write EDID.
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
                    return UpdateFWWithCheckInterface(hwnd, bufferPtr, index, setting, backupSelection, interfaceType);
                case UpdateType.UpdateFWWithoutBackupAndSetting:
                    return UpdateFWWithCheckInterface_WithBackupAndSetting(hwnd, bufferPtr, index, setting, backupSelection, interfaceType);
            }

            // Any UpdateType not listed above ends here with Fail, and no status event is raised.
            return UpdatedStatus.Fail;
        }


        private bool UpdateEDIDFiles(System.IntPtr hwnd, int index, List<PortInfo> files, byte setting)
        {
            return false;
        }

        /// <summary>
        /// Update EDID flow.
        /// * Assume FW is correct
        /// * Assume application select EDID file correctly
        /// </summary>
        /// <returns>
        /// TRUE: success
        /// FALSE: failure
        /// </returns>
        private UpdatedStatus UpdateEDID(IntPtr hwnd, int index, List<PortInfo> EDIDFiles, byte setting)
        {
            try
            {

                // This flow never switches ISP mode. It raises only EDIDUpdate and, on success,
                // Done.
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

                // Any exception from the steps above becomes a plain Fail instead of reaching the
                // caller.
                return UpdatedStatus.Fail;
            }
        }

        /// <summary>
        /// Update FW flow with backup EEPROM.
        /// * Assume FW file is correct
        /// </summary>
        /// <returns>
        /// TRUE: success
        /// FALSE: failure
        /// </returns>
        private UpdatedStatus UpdateFWWithBackupEDIDAndColor(IntPtr hwnd, IntPtr bufferPtr, int index, byte setting, byte backupSelection)
        {
            try
            {

                // The helper result is stored before it is checked, so the mutex is released
                // before any return. Returning inside the Acquire/Release pair would leave it
                // held.
                RaiseStatusEvent(UpdatingStatus.EnableISP);
				// BY-1800 20240522
				FirmwareUpdatorMutex.Acquire();
				int status = nuvoton.Enable_ISP(hwnd, index, true, backupSelection, setting);
				FirmwareUpdatorMutex.Release();

				// Failures at ISP entry, write-protect and ISP exit return FailCanReUpdate, while
				// erase and program failures return plain Fail, so the caller can tell the two
				// groups apart.
				if (status == 0)
                { return UpdatedStatus.FailCanReUpdate; }
                
                RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
                // Both the write-protect step and the program step take their firmware from the
                // helper's GetFWFile, not from bufferPtr.
                if (nuvoton.StartEEPROM_WP(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                
                // The order is fixed: write-protect, then erase, then program. Each step runs only
                // after the previous one returned nonzero.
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
				// BY-1800 20240522
				FirmwareUpdatorMutex.Acquire();
				// This is the backup variant of ISP exit: the flag is true, backupSelection is
				// passed again, and 30000 goes in the last position.
				int st = nuvoton.Disable_ISP(hwnd, index, true, backupSelection, 30000);
				FirmwareUpdatorMutex.Release();
                
                if (st == 0)
                { return UpdatedStatus.FailCanReUpdate; }
                
                RaiseStatusEvent(UpdatingStatus.Done);
                return UpdatedStatus.Success;
            }
            catch
            {
                
                return UpdatedStatus.Fail;
            }
        }
        /// <summary>
        /// Follows the same ISP, write-protect, erase and program sequence as
        /// UpdateFWWithBackupEDIDAndColor. It passes 0 instead of a backup selection and adds an
        /// EDID update after ISP exit. Selected by UpdateType.UpdateFWAndEDIDWithBackupColor.
        /// </summary>
        private UpdatedStatus UpdateFWAndEDIDWithBackupColor(System.IntPtr hwnd, System.IntPtr bufferPtr, int index, List<PortInfo> EDIDFiles, byte setting)
        {
            try
            {

                RaiseStatusEvent(UpdatingStatus.EnableISP);
				// BY-1800 20240522
				FirmwareUpdatorMutex.Acquire();
				// The flag is true, but 0 goes where the other backup flow passes backupSelection.
				int status = nuvoton.Enable_ISP(hwnd, index, true, 0, setting);
				FirmwareUpdatorMutex.Release();

				if (status == 0)
                { return UpdatedStatus.FailCanReUpdate; }
                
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
				// BY-1800 20240522
				FirmwareUpdatorMutex.Acquire();
				int st = nuvoton.Disable_ISP(hwnd, index, true, 0, 30000);
				FirmwareUpdatorMutex.Release();

				if (st == 0)
                { return UpdatedStatus.FailCanReUpdate; }
                
                // The EDID step is reached only after ISP exit succeeded; an EDID failure returns
                // plain Fail, even though the firmware steps already passed.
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
        /// Update FW without backup EEPROM.
        /// * Assume FW file is correct
        /// </summary>
        /// <returns>
        /// TRUE: success
        /// FALSE: failure
        /// </returns>
        private UpdatedStatus UpdateFW_EDIDWithoutBackup(IntPtr hwnd, IntPtr bufferPtr, int index, List<PortInfo> EDIDFiles, byte setting)
        {
            try
            {
               
                RaiseStatusEvent(UpdatingStatus.EnableISP);
                // Unlike the other flows, neither ISP call here is bracketed by
                // FirmwareUpdatorMutex.
                if (nuvoton.Enable_ISP(hwnd, index, false, 0, setting) == 0)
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
                // ISP exit gets 10000 in its last position here, compared with 30000 in the backup
                // flows.
                if (nuvoton.Disable_ISP(hwnd, index, false, 0, 10000) == 0)
                {      
                    return UpdatedStatus.FailCanReUpdate;
                }

                // Blocks the calling thread for 30 seconds after ISP exit and before the EDID
                // step; no status event is raised during the wait.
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
        /// Checks the cached model info against the file and picks the device interface, then runs
        /// the ISP, write-protect, erase and program sequence with the flag true. Selected by
        /// UpdateType.UpdateFW.
        /// </summary>
        private UpdatedStatus UpdateFWWithCheckInterface(IntPtr hwnd, IntPtr bufferPtr, int index, byte setting, byte backupSelection, DeviceInterfaceType interfaceType)
        {
            try
            {
                // If SetModelInfo was not called since the last passing check, index 0 and an
                // empty name are checked here.
                byte modelIndex = curModelIndex;
                string panelName = curPanelName;
                int statusEE = nuvoton.CheckFileCorrect(bufferPtr, modelIndex, panelName);
                if (statusEE == 0)
                {
                    // Written to the console only; the caller sees just FailCanReUpdate.
                    Console.WriteLine("CheckFileCorrect fail");
                    return UpdatedStatus.FailCanReUpdate;
                }
                clearModelInfo();

                byte state = 0x00;
                // For Auto, a hardware version of 0x01 or 0x02 selects interface 1 and 0x00
                // selects interface 0; any other value leaves the interface unchanged. I2C forces
                // 1, UART forces 0, and None or other values skip the call. For example,
                // GetHWVersion returning 0x02 leads to SetInterface(index, 1).
                switch (interfaceType)
                {
                    case DeviceInterfaceType.Auto:
                        FirmwareUpdatorMutex.Acquire();
                        state = nuvoton.GetHWVersion(index);
                        FirmwareUpdatorMutex.Release();
                        if (state == 0x01 || state == 0x02)
                        {
                            FirmwareUpdatorMutex.Acquire();
                            nuvoton.SetInterface(index, 1, out state);
                            FirmwareUpdatorMutex.Release();
                        }
                        else if (state == 0x00)
                        {
                            FirmwareUpdatorMutex.Acquire();
                            nuvoton.SetInterface(index, 0, out state);
                            FirmwareUpdatorMutex.Release();
                        }
                        break;
                    case DeviceInterfaceType.I2C:
                        state = 0x01;
                        FirmwareUpdatorMutex.Acquire();
                        nuvoton.SetInterface(index, 1, out state);
                        FirmwareUpdatorMutex.Release();
                        break;
                    case DeviceInterfaceType.UART:
                        state = 0x00;
                        FirmwareUpdatorMutex.Acquire();
                        nuvoton.SetInterface(index, 0, out state);
                        FirmwareUpdatorMutex.Release();
                        break;
                    case DeviceInterfaceType.None:
                    default:
                        break;
                }


                RaiseStatusEvent(UpdatingStatus.EnableISP);
				// BY-1800 20240522
				FirmwareUpdatorMutex.Acquire();
				// Passes the fixed value 192 in the position where UpdateFWWithBackupEDIDAndColor
				// passes backupSelection.
				int status = nuvoton.Enable_ISP(hwnd, index, true, 192, setting);
				FirmwareUpdatorMutex.Release();
                
                if (status == 0)
                {                 
                    return UpdatedStatus.FailCanReUpdate;
                }
                Console.WriteLine("EnableISP"+status.ToString());
                RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
                if (nuvoton.StartEEPROM_WP(hwnd, nuvoton.GetFWFile(), index) == 0)
                {                
                    return UpdatedStatus.FailCanReUpdate;
                }
                Console.WriteLine("EEPROM_WP");
                RaiseStatusEvent(UpdatingStatus.ScalerErase);
                if (nuvoton.StartScalerErase(hwnd, index) == 0)
                {                 
                    return UpdatedStatus.Fail;
                }
                Console.WriteLine("ScalerErase");
                RaiseStatusEvent(UpdatingStatus.ScalerProgram);
                if (nuvoton.StartScalerProgram(hwnd, nuvoton.GetFWFile(), index) == 0)
                {                 
                    return UpdatedStatus.Fail;
                }

                
                RaiseStatusEvent(UpdatingStatus.DisableISP);
                FirmwareUpdatorMutex.Acquire();
            	// The status variable is reused for the ISP exit result, which is checked only
            	// after the interface reset below.
            	status = nuvoton.Disable_ISP(hwnd, index, true, 192, 30000);
                FirmwareUpdatorMutex.Release();
                // An explicit I2C choice is switched back to interface 0 whether ISP exit failed
                // or not. Auto and UART leave the interface as set above.
                if (interfaceType == DeviceInterfaceType.I2C)
                {
                    FirmwareUpdatorMutex.Acquire();
                    nuvoton.SetInterface(index, 0, out state);
                    FirmwareUpdatorMutex.Release();
                }
                if (status == 0)
                { 	
                    return UpdatedStatus.FailCanReUpdate;                
                }
                // Waits 10 seconds after a successful ISP exit before reporting Done.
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
        /// Runs the same file check, interface selection and reset as UpdateFWWithCheckInterface,
        /// but enters and leaves ISP with the flag false and 0 arguments. Selected by
        /// UpdateType.UpdateFWWithoutBackupAndSetting.
        /// </summary>
        private UpdatedStatus UpdateFWWithCheckInterface_WithBackupAndSetting(IntPtr hwnd, IntPtr bufferPtr, int index, byte setting, byte backupSelection, DeviceInterfaceType interfaceType)
        {
            try
            {
                byte modelIndex = curModelIndex;
                string panelName = curPanelName;
                int statusEE = nuvoton.CheckFileCorrect(bufferPtr, modelIndex, panelName);
                if (statusEE == 0)
                {
                    Console.WriteLine("CheckFileCorrect fail");
                    return UpdatedStatus.FailCanReUpdate;
                }
                clearModelInfo();

                byte state = 0x00;
                switch (interfaceType)
                {
                    case DeviceInterfaceType.Auto:
                        FirmwareUpdatorMutex.Acquire();
                        state = nuvoton.GetHWVersion(index);
                        FirmwareUpdatorMutex.Release();
                        if (state == 0x01 || state == 0x02)
                        {
                            FirmwareUpdatorMutex.Acquire();
                            nuvoton.SetInterface(index, 1, out state);
                            FirmwareUpdatorMutex.Release();
                        }
                        else if (state == 0x00)
                        {
                            FirmwareUpdatorMutex.Acquire();
                            nuvoton.SetInterface(index, 0, out state);
                            FirmwareUpdatorMutex.Release();
                        }
                        break;
                    case DeviceInterfaceType.I2C:
                        state = 0x01;
                        FirmwareUpdatorMutex.Acquire();
                        nuvoton.SetInterface(index, 1, out state);
                        FirmwareUpdatorMutex.Release();
                        break;
                    case DeviceInterfaceType.UART:
                        state = 0x00;
                        FirmwareUpdatorMutex.Acquire();
                        nuvoton.SetInterface(index, 0, out state);
                        FirmwareUpdatorMutex.Release();
                        break;
                    case DeviceInterfaceType.None:
                    default:
                        break;
                }

				RaiseStatusEvent(UpdatingStatus.EnableISP);
				// BY-1800 20240522
				FirmwareUpdatorMutex.Acquire();
				// These are the same arguments as the public EnableISP: flag false and both
				// trailing values 0, so setting is not passed on here.
				int status = nuvoton.Enable_ISP(hwnd, index, false, 0, 0);
				FirmwareUpdatorMutex.Release();


				if (status == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                Console.WriteLine("EnableISP" + status.ToString());
                RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
                if (nuvoton.StartEEPROM_WP(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                Console.WriteLine("EEPROM_WP");
                RaiseStatusEvent(UpdatingStatus.ScalerErase);
                if (nuvoton.StartScalerErase(hwnd, index) == 0)
                {
                    return UpdatedStatus.Fail;
                }
                Console.WriteLine("ScalerErase");
                RaiseStatusEvent(UpdatingStatus.ScalerProgram);
                if (nuvoton.StartScalerProgram(hwnd, nuvoton.GetFWFile(), index) == 0)
                {
                    return UpdatedStatus.Fail;
                }

                RaiseStatusEvent(UpdatingStatus.DisableISP);
                // BY-1800 20240522
				FirmwareUpdatorMutex.Acquire();
				// The flag is false and 0 is passed, but the last position still gets 30000, as in
				// the backup flows.
				status = nuvoton.Disable_ISP(hwnd, index, false, 0, 30000);
				FirmwareUpdatorMutex.Release();

				// The interface is reset before status is checked, so an I2C choice is restored
				// even when ISP exit returned zero.
				if (interfaceType == DeviceInterfaceType.I2C)
				{
					FirmwareUpdatorMutex.Acquire();
					nuvoton.SetInterface(index, 0, out state);
					FirmwareUpdatorMutex.Release();
				}
				if (status == 0)
                {
                    return UpdatedStatus.FailCanReUpdate;
                }
                // Waits 10 seconds before Done, as UpdateFWWithCheckInterface does.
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
        /// Sends the UpdatingStatus value as the sender argument with null event data, so
        /// subscribers must cast sender to read the step. Nothing is raised when there are no
        /// subscribers.
        /// </summary>
        private void RaiseStatusEvent(UpdatingStatus status)
        {
            if (OnUpdatingStatus != null)
            {
                OnUpdatingStatus(status, null);
            }
        }
        #endregion public methods       
        #region Events
        /// <summary>
        /// Updating status event handler
        /// </summary>
        public event EventHandler OnUpdatingStatus;
        #endregion Events
    }
    
}
