/*
 * Drives firmware and EDID updates for a scaler device through a native wrapper, and exposes them
 * through IDeviceControl. UpdateFW picks a sequence by UpdateType. Each firmware sequence runs
 * enable ISP, EEPROM write protect, scaler erase, scaler program and disable ISP in that order. It
 * raises OnUpdatingStatus before each stage and stops at the first step that returns 0. The
 * wrapper keeps the flash description and chip ID from Enable_ISP for the later steps, so the
 * stages cannot be reordered. SetModelInfo stores a model index and panel name that the plain
 * UpdateFW path consumes once and then clears.
 */
using FWUpdaterDll.Interface;
using System;
using System.Collections.Generic;
using System.Threading;

namespace FWUpdaterDll.Device {
  internal class DeviceControl_NT68500 : IDeviceControl {
    public event EventHandler OnUpdatingStatus;
    /// <summary>
    /// One wrapper instance holds the loaded native libraries and the flash info and chip ID state
    /// that every update step reads, so all calls for this device go through it.
    /// </summary>
    private Nuvoton_NT68500 nuvoton;
    private string curPanelName = string.Empty;
    /// <summary>
    /// Set by SetModelInfo and read once by UpdateFWWithCheckInterface, which then resets it to 0
    /// and curPanelName to empty.
    /// </summary>
    private byte curModelIndex;

    /// <summary>
    /// Byte values for interface selection; I2C's value 1 is the same value
    /// UpdateFWWithCheckInterface passes as the SetInterface target.
    /// </summary>
    private enum InterfaceType : byte {
      UART = 0,
      I2C = 1,
    }

    public DeviceControl_NT68500() {
      nuvoton = new Nuvoton_NT68500();
    }
    /// <summary>
    /// Loads the native libraries and binds their entry points; it must succeed before any other
    /// call, because the wrapper's delegates stay null until then.
    /// </summary>
    public bool Initialize() {
      return nuvoton.Init();
    }
    public bool Release() {
      return nuvoton.Release();
    }
    public int GetDeviceNumber() {
      return nuvoton.GetDeviceNumber();
    }
    /// <summary>
    /// Reports the Page field of the flash info that native calls fill in, so it reflects the last
    /// Enable_ISP or file check rather than the opened file itself.
    /// </summary>
    public int GetDataSize() {
      return (int)nuvoton.GetFileSize();
    }

    /// <summary>
    /// Enters ISP without backup, passing 0 as both the backup selection and the setting.
    /// </summary>
    public int EnableISP(IntPtr hwnd, int index) {
      return nuvoton.Enable_ISP(hwnd, index, false, 0, 0);
    }
    /// <summary>
    /// Leaves ISP without backup and passes 5000 as the delay; the update sequences pass 10000 or
    /// 30000 instead.
    /// </summary>
    public int DisableISP(IntPtr hwnd, int index) {
      return nuvoton.Disable_ISP(hwnd, index, false, 0, 5000);
    }

    public IntPtr OpenFile(string path, byte model) {
      return nuvoton.OpenFW(path, model);
    }
    public IntPtr OpenEDIDFile(string path, BackupFuncType type) {
      return IntPtr.Zero;
    }

    /// <summary>
    /// Call this before each UpdateType.UpdateFW run that should check model and panel, because one
    /// run consumes the values; a null or empty panel name turns the panel check off.
    /// </summary>
    public void SetModelInfo(byte modelIndex, string panelName) {
      curModelIndex = modelIndex;
      curPanelName = panelName;
    }
    private void clearModelInfo() {
      curModelIndex = 0;
      curPanelName = string.Empty;
    }

    public int EDIDBackup(IntPtr hwnd, int index, byte backupSelection, byte setting) {
      return 0;
    }
    /// <summary>
    /// Dispatches on type; an unlisted value returns Fail without touching the device. Only the
    /// UpdateType.UpdateFW path reads interfaceType.
    /// </summary>
    public UpdatedStatus UpdateFW(IntPtr hwnd, IntPtr bufferPtr, int index, UpdateType type, List<PortInfo> EDIDFiles, byte setting, byte backupSelection, DeviceInterfaceType interfaceType) {
      switch (type) {
        case UpdateType.UpdateFWAndEDIDWithoutBackup:
          return this.UpdateFW_EDIDWithoutBackup(hwnd, bufferPtr, index, EDIDFiles, setting);
        case UpdateType.UpdateFWAndEDIDWithBackupColor:
          return this.UpdateFWAndEDIDWithBackupColor(hwnd, bufferPtr, index, EDIDFiles, setting);
        case UpdateType.UpdateFWWithBackupEDIDAndColor:
          return this.UpdateFWWithBackupEDIDAndColor(hwnd, bufferPtr, index, setting, backupSelection);
        case UpdateType.UpdateEDID:
          return this.UpdateEDID(hwnd, index, EDIDFiles, setting);
        case UpdateType.UpdateFW:
          return this.UpdateFWWithCheckInterface(hwnd, bufferPtr, index, setting, backupSelection, interfaceType);
        default:
          return UpdatedStatus.Fail;
      }
    }

    #region UpdateEDID
    bool UpdateEDIDFiles(IntPtr hwnd, int index, List<PortInfo> files, byte setting) {
      return false;
    }
    /// <summary>
    /// Runs only the EDID step, raising EDIDUpdate before it and Done after success; any exception
    /// becomes Fail.
    /// </summary>
    UpdatedStatus UpdateEDID(IntPtr hwnd, int index, List<PortInfo> EDIDFiles, byte setting) {
      try {
        // update files
        this.RaiseStatusEvent(UpdatingStatus.EDIDUpdate);
        if (!this.UpdateEDIDFiles(hwnd, index, EDIDFiles, setting)) {
          return UpdatedStatus.Fail;
        }
        this.RaiseStatusEvent(UpdatingStatus.Done);
        return UpdatedStatus.Success;
      } catch {
        return UpdatedStatus.Fail;

      }
    }

    #endregion
    /// <summary>
    /// In this firmware update, Enable_ISP and Disable_ISP get backup on and the caller's
    /// backupSelection. Both calls are wrapped in FirmwareUpdatorMutex, while erase and program run
    /// outside it.
    /// </summary>
    private UpdatedStatus UpdateFWWithBackupEDIDAndColor(IntPtr hwnd, IntPtr bufferPtr, int index, byte setting, byte backupSelection) {
      try {
        this.RaiseStatusEvent(UpdatingStatus.EnableISP);
        FirmwareUpdatorMutex.Acquire();
        int ret = nuvoton.Enable_ISP(hwnd, index, true, backupSelection, setting);
        FirmwareUpdatorMutex.Release();

        // A zero return from the wrapper means failure. Failures before erase and at Disable_ISP
        // report FailCanReUpdate, while erase or program failures report Fail; the other sequences
        // follow the same split.
        if (ret == 0) {
          return UpdatedStatus.FailCanReUpdate;
        }
    
        this.RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
        if (nuvoton.StartEEPROM_WP(hwnd, bufferPtr, index) == 0) {
          return UpdatedStatus.FailCanReUpdate;
        }

        this.RaiseStatusEvent(UpdatingStatus.ScalerErase);
        if (nuvoton.StartScalerErase(hwnd, index) == 0) {
          return UpdatedStatus.Fail;
        }
        this.RaiseStatusEvent(UpdatingStatus.ScalerProgram);
        if (nuvoton.StartScalerProgram(hwnd, bufferPtr, index) == 0) {
          return UpdatedStatus.Fail;
        }
        this.RaiseStatusEvent(UpdatingStatus.DisableISP);
        FirmwareUpdatorMutex.Acquire();
        // Passes 30000 as the delay, against 5000 in DisableISP.
        int success = nuvoton.Disable_ISP(hwnd, index, true, backupSelection, 30000);
        FirmwareUpdatorMutex.Release();
        if (success == 0) {
          return UpdatedStatus.FailCanReUpdate;
        } else {
          this.RaiseStatusEvent(UpdatingStatus.Done);
          return UpdatedStatus.Success;
        }

      } catch {
        return UpdatedStatus.Fail;

      }
    }
    /// <summary>
    /// Runs the same firmware sequence as UpdateFWWithBackupEDIDAndColor with the backup selection
    /// fixed at 0, then runs the EDID step after leaving ISP. A Disable_ISP failure returns before
    /// EDID is touched.
    /// </summary>
    private UpdatedStatus UpdateFWAndEDIDWithBackupColor(IntPtr hwnd, IntPtr bufferPtr, int index, List<PortInfo> EDIDFiles, byte setting) {
      try {
        this.RaiseStatusEvent(UpdatingStatus.EnableISP);
        FirmwareUpdatorMutex.Acquire();
        int ret = nuvoton.Enable_ISP(hwnd, index, true, 0, setting);
        FirmwareUpdatorMutex.Release();

        if (ret == 0) {
          return UpdatedStatus.FailCanReUpdate;
        }

        this.RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
        if (nuvoton.StartEEPROM_WP(hwnd, bufferPtr, index) == 0) {
          return UpdatedStatus.FailCanReUpdate;
        }

        this.RaiseStatusEvent(UpdatingStatus.ScalerErase);
        if (nuvoton.StartScalerErase(hwnd, index) == 0) {
          return UpdatedStatus.Fail;
        }

        this.RaiseStatusEvent(UpdatingStatus.ScalerProgram);
        if (nuvoton.StartScalerProgram(hwnd, bufferPtr, index) == 0) {
          return UpdatedStatus.Fail;
        }
        this.RaiseStatusEvent(UpdatingStatus.DisableISP);
        FirmwareUpdatorMutex.Acquire();
        int success = nuvoton.Disable_ISP(hwnd, index, true, 0, 30000);
        FirmwareUpdatorMutex.Release();

        if (success == 0) {
          return UpdatedStatus.FailCanReUpdate;
        }
        this.RaiseStatusEvent(UpdatingStatus.EDIDUpdate);
        if (!this.UpdateEDIDFiles(hwnd, index, EDIDFiles, setting)) {
          return UpdatedStatus.Fail;
        }
        this.RaiseStatusEvent(UpdatingStatus.Done);
        return UpdatedStatus.Success;
      } catch {
        return UpdatedStatus.Fail;

      }
    }
    /// <summary>
    /// This variant turns backup off and takes no FirmwareUpdatorMutex around the ISP calls. It
    /// disables ISP with a delay of 10000 and then blocks before the EDID step.
    /// </summary>
    private UpdatedStatus UpdateFW_EDIDWithoutBackup(IntPtr hwnd, IntPtr bufferPtr, int index, List<PortInfo> EDIDFiles, byte setting) {
      try {
        this.RaiseStatusEvent(UpdatingStatus.EnableISP);
        if (nuvoton.Enable_ISP(hwnd, index, false, 0, setting) == 0) {
          return UpdatedStatus.FailCanReUpdate;
        }
        this.RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
        if (nuvoton.StartEEPROM_WP(hwnd, bufferPtr, index) == 0) {
          return UpdatedStatus.FailCanReUpdate;
        }
        this.RaiseStatusEvent(UpdatingStatus.ScalerErase);
        if (nuvoton.StartScalerErase(hwnd, index) == 0) {
          return UpdatedStatus.Fail;
        }
        this.RaiseStatusEvent(UpdatingStatus.ScalerProgram);
        if (nuvoton.StartScalerProgram(hwnd, bufferPtr, index) == 0) {
          return UpdatedStatus.Fail;
        }
        this.RaiseStatusEvent(UpdatingStatus.DisableISP);
        if (nuvoton.Disable_ISP(hwnd, index, false, 0, 10000) == 0) {
          return UpdatedStatus.FailCanReUpdate;
        }

        // Blocks the calling thread for 30000 ms, so this path takes at least 30 s longer than the
        // others before EDID starts.
        Thread.Sleep(30000);  // important!!^^
        this.RaiseStatusEvent(UpdatingStatus.EDIDUpdate);
        if (!this.UpdateEDIDFiles(hwnd, index, EDIDFiles, setting)) {
          return UpdatedStatus.Fail;
        }
        this.RaiseStatusEvent(UpdatingStatus.Done);

        return UpdatedStatus.Success;
      } catch {
        return UpdatedStatus.Fail;

      }

    }
    /// <summary>
    /// In this plain firmware update, the device interface may be switched first. Then, while in
    /// ISP, the native library checks the buffer against the stored model info before anything is
    /// written.
    /// </summary>
    private UpdatedStatus UpdateFWWithCheckInterface(IntPtr hwnd, IntPtr bufferPtr, int index, byte setting, byte backupSelection, DeviceInterfaceType interfaceType) {
      try {
        #region check interface for backup
        switch (interfaceType) {
          // Auto reads the hardware version and requests interface target 1 only when that version
          // is 1. HWVersion is then overwritten by the out value and not read again. A failed
          // version read yields 0, so no switch happens.
          case DeviceInterfaceType.Auto:
            FirmwareUpdatorMutex.Acquire();
            byte HWVersion = this.nuvoton.GetHWVersion(index);
            FirmwareUpdatorMutex.Release();

            if (HWVersion == 1) {

              FirmwareUpdatorMutex.Acquire();
              this.nuvoton.SetInterface(index, 1, out HWVersion);
              FirmwareUpdatorMutex.Release();

            }
            break;
          // I2C always requests target 1; the out parameter replaces byte0's initial value.
          case DeviceInterfaceType.I2C:
            byte byte0 = 1;
            FirmwareUpdatorMutex.Acquire();
            this.nuvoton.SetInterface(index, 1, out byte0);
            FirmwareUpdatorMutex.Release();

            break;
          case DeviceInterfaceType.None:
            break;

        }

        #endregion

        this.RaiseStatusEvent(UpdatingStatus.EnableISP);
        FirmwareUpdatorMutex.Acquire();
        int ret = nuvoton.Enable_ISP(hwnd, index, true, 0, setting);
        FirmwareUpdatorMutex.Release();

        if (ret == 0) {
          return UpdatedStatus.FailCanReUpdate;
        }

        // The stored model info is read and cleared before the result is tested. A later run
        // without a new SetModelInfo therefore checks with index 0 and no panel name.
        byte modelIndex = this.curModelIndex;
        string panelName = this.curPanelName;
        int fileCorrect = nuvoton.CheckFileCorrect(bufferPtr, modelIndex, panelName);
        clearModelInfo();
        // On a failed check the device is taken out of ISP, with that call's result ignored, and
        // FailCanReUpdate is returned; nothing has been erased at that point.
        if (fileCorrect == 0) {
          this.RaiseStatusEvent(UpdatingStatus.DisableISP);

          FirmwareUpdatorMutex.Acquire();
          int result3 = nuvoton.Disable_ISP(hwnd, index, true, 0, 30000);
          FirmwareUpdatorMutex.Release();

          return UpdatedStatus.FailCanReUpdate;
        }
        this.RaiseStatusEvent(UpdatingStatus.EEPROM_WP);
        if (nuvoton.StartEEPROM_WP(hwnd, bufferPtr, index) == 0) {
          return UpdatedStatus.FailCanReUpdate;
        }

        this.RaiseStatusEvent(UpdatingStatus.ScalerErase);
        if (nuvoton.StartScalerErase(hwnd, index) == 0) {
          return UpdatedStatus.Fail;
        }
        this.RaiseStatusEvent(UpdatingStatus.ScalerProgram);
        if (nuvoton.StartScalerProgram(hwnd, bufferPtr, index) == 0) {
          return UpdatedStatus.Fail;
        }
        this.RaiseStatusEvent(UpdatingStatus.DisableISP);
        FirmwareUpdatorMutex.Acquire();
        int success = nuvoton.Disable_ISP(hwnd, index, true, 0, 30000);
        FirmwareUpdatorMutex.Release();

        if (success == 0) {
          return UpdatedStatus.FailCanReUpdate;
        }
        this.RaiseStatusEvent(UpdatingStatus.Done);
        return UpdatedStatus.Success;

      } catch {
        return UpdatedStatus.Fail;

      }
    }
    /// <summary>
    /// Passes the status value as the sender argument with null event args, so handlers must cast
    /// sender to UpdatingStatus.
    /// </summary>
    private void RaiseStatusEvent(UpdatingStatus status) {
      if (OnUpdatingStatus != null)
        OnUpdatingStatus(status, null);
    }
  }
}
