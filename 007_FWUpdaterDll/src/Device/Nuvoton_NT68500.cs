/*
 * Wraps two native libraries loaded at run time, binding each export to a private delegate. One
 * library supplies the hardware version query; the other supplies ISP, flash and firmware file
 * functions. Init must run first, because the methods call the delegates directly. Enable_ISP
 * receives the chip ID and flash description by ref into TargetID and TargetFlashInfo. The write
 * protect, erase and program calls pass those same fields back, so they depend on a prior
 * Enable_ISP. OpenFW records the file size that CheckFileCorrect later hands to the library, and
 * most device calls swallow exceptions and return 0, which callers treat as failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace FWUpdaterDll.Device {
  internal class Nuvoton_NT68500 {
    /// <summary>
    /// Signatures for the native exports; ref parameters let the library write back into the fields
    /// and locals that are passed.
    /// </summary>
    private delegate byte CheckFileModelCorrect(IntPtr dataPtr, ref Flash_Def FlashInfo, byte modelIndex, string panelName, bool checkPanelName, uint size);
    private delegate IntPtr OpenFWFile(string path, byte modelIndex, ref uint size);
    private delegate int _DisableISP(ref IntPtr hWnd, int index, bool BackUpEDID, ref byte BackupSelection, uint Delay);
    private delegate int _EEPROM_WP(ref IntPtr hWnd, int index, int Enable, ref Flash_Def FlashInfo, IntPtr dataPtr, ref ushort McuId);
    private delegate int _EnableISP(ref IntPtr hWnd, int index, ref ushort McuId, ref Flash_Def FlashInfo, bool BackUpEDID, ref byte BackupSelection, bool ExportEDID, byte Setting);
    private delegate int _GetHWVersion(int index, ref byte HWVersion);
    private delegate int _GetICNumber(out int num);
    private delegate int _GetID(int index, out int id);
    private delegate int _Initial(int index);
    private delegate int _Release(int index);
    private delegate int _ScalerErase(int index, ref ushort McuId, ref Flash_Def FlashInfo, bool DualFwEnable);
    private delegate int _ScalerProgram(ref IntPtr hWnd, int index, ref ushort McuId, ref Flash_Def FlashInfo, IntPtr dataPtr, bool DualFwEnable);
    private delegate int _SetID(int index, int id);
    private delegate int _SetInterface(int index, ref byte useInterface, byte targetInterface);
    /// <summary>
    /// Flash description filled by the native library. Because it is passed by ref, field order and
    /// sizes must match the native layout; Name is marshalled as a fixed inline array of 46 bytes.
    /// </summary>
    struct Flash_Def {
      public byte En;
      public byte ID1;
      public byte ID2;
      public byte ID3;
      public byte FE2P;
      public byte ByteWrite;
      public byte SE_Code;
      public byte BE32K_Code;
      public byte BE64K_Code;
      public byte CE_Code;
      public uint Page;
      public ushort SE_Time;
      public ushort BE32K_TimeOut;
      public ushort BE64K_TimeOut;
      public uint CE_Time;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 46)]
      public byte[] Name;
    };

    /// <summary>
    /// Module handles from LoadLibrary, where 0 means not loaded. InitDll loads a library only
    /// while its handle is still 0, and ReleaseDll resets a handle only after FreeLibrary succeeds.
    /// </summary>
    private int hModule;
    private int hModuleI2C;
    private _Initial initial;
    private _Release release;
    private _SetID setID;
    private _GetID getID;
    private _GetICNumber getICNumber;
    private _EnableISP enableISP;
    private _DisableISP disableISP;
    private _EEPROM_WP eeprom_WP;
    private _ScalerErase scalerErase;
    private _ScalerProgram scalerProgram;
    private _SetInterface setInterface;
    private _GetHWVersion getHWVersion;
    private OpenFWFile openFWFile;
    private CheckFileModelCorrect checkFileModelCorrect;
    /// <summary>
    /// Native calls write this through ref and the following calls reuse it; GetFileSize returns
    /// its Page field.
    /// </summary>
    private Flash_Def TargetFlashInfo;
    private ushort TargetID;
    /// <summary>
    /// Size reported by the last OpenFW that did not throw, passed as the size argument to the
    /// model check.
    /// </summary>
    private uint CurFileSize;
    /// <summary>
    /// Holds the last looked-up export address, which InitDll's final check reads.
    /// </summary>
    private IntPtr procAddress = IntPtr.Zero;

    [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
    static extern int LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpLibFileName);
    [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
    static extern IntPtr GetProcAddress(int hModule,
    [MarshalAs(UnmanagedType.LPStr)] string lpProcName);
    [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
    static extern bool FreeLibrary(int hModule);

    public bool Release() {
      return this.ReleaseDll();
    }

    public bool Init() {
      return this.InitDll();
    }

    /// <summary>
    /// Makes up to three attempts. A 1 s pause comes before each LoadLibrary only while that handle
    /// is still 0, so a retry skips libraries already loaded. A failed LoadLibrary returns false at
    /// once, while an exception in either inner block is swallowed and leads to the next attempt.
    /// The method returns true directly only after every export of the second library is bound.
    /// </summary>
    private bool InitDll() {
      try
      {
        for (int retry = 0; retry < 3; retry++)
        {
          try
          {
            if (hModuleI2C == 0)
            {
              System.Threading.Thread.Sleep(1000);
              hModuleI2C = LoadLibrary("PELRAVELMysticDll_I2C");
              if (hModuleI2C == 0)
              {
                return false;
              }

              // Only the hardware version export is taken from this library.
              procAddress = GetProcAddress(hModuleI2C, "_GetHWVersion");
              if (procAddress == IntPtr.Zero)
              {
                return false;
              }
              this.getHWVersion = (_GetHWVersion)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetHWVersion));
            }
          }
          catch
          {
          }

          try
          {
            if (hModule == 0)
            {
              System.Threading.Thread.Sleep(1000);
              hModule = LoadLibrary("MSIISPDll_NT68500.dll");
            }
            if (hModule == 0)
            {
              return false;
            }

            procAddress = GetProcAddress(hModule, "_Initial");
            this.initial = (_Initial)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_Initial));
            if (procAddress == IntPtr.Zero)
            {
              return false;
            }

            procAddress = GetProcAddress(hModule, "_Release");
            this.release = (_Release)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_Release));
            if (procAddress == IntPtr.Zero)
            {
              return false;
            }

            procAddress = GetProcAddress(hModule, "_GetICNumber");
            this.getICNumber = (_GetICNumber)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetICNumber));
            if (procAddress == IntPtr.Zero)
            {
              return false;
            }

            procAddress = GetProcAddress(hModule, "_EnableISP");
            this.enableISP = (_EnableISP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_EnableISP));
            if (procAddress == IntPtr.Zero)
            {
              return false;
            }

            procAddress = GetProcAddress(hModule, "_DisableISP");
            this.disableISP = (_DisableISP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_DisableISP));
            if (procAddress == IntPtr.Zero)
            {
              return false;
            }

            procAddress = GetProcAddress(hModule, "_EEPROM_WP");
            this.eeprom_WP = (_EEPROM_WP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_EEPROM_WP));
            if (procAddress == IntPtr.Zero)
            {
              return false;
            }

            procAddress = GetProcAddress(hModule, "_ScalerErase");
            this.scalerErase = (_ScalerErase)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_ScalerErase));
            if (procAddress == IntPtr.Zero)
            {
              return false;
            }

            procAddress = GetProcAddress(hModule, "_ScalerProgram");
            this.scalerProgram = (_ScalerProgram)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_ScalerProgram));
            if (procAddress == IntPtr.Zero)
            {
              return false;
            }

            procAddress = GetProcAddress(hModule, "_SetInterface");
            this.setInterface = (_SetInterface)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_SetInterface));
            if (procAddress == IntPtr.Zero)
            {
              return false;
            }

            procAddress = GetProcAddress(hModule, "OpenFWFile");
            openFWFile = (OpenFWFile)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(OpenFWFile));
            if (procAddress == IntPtr.Zero)
            {
              return false;
            }

            procAddress = GetProcAddress(hModule, "CheckFileModelCorrect");
            checkFileModelCorrect = (CheckFileModelCorrect)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(CheckFileModelCorrect));
            if (procAddress == IntPtr.Zero)
            {
              return false;
            }

            Console.WriteLine("Initial Dll Done");
            return true;
          }
          catch (System.Exception)
          {
          }
        }
        // Reached only when all three attempts ended in exceptions; returns true only if both
        // handles are set and the last lookup found an address.
        if (this.hModule == 0 || hModuleI2C == 0 || procAddress == IntPtr.Zero)
        {
          return false;
        }
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Unlike the other device calls, this one lets an exception from the native call propagate to
    /// the caller.
    /// </summary>
    public int GetDeviceNumber() {
      int num = 0;
      getICNumber(out num);
      return num;
    }

    /// <summary>
    /// TargetID and TargetFlashInfo are passed by ref so the library fills them for later steps,
    /// and the export-EDID flag is always false. The result is logged, and it stays 0 if the call
    /// throws.
    /// </summary>
    public int Enable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection, byte setting) {
      int ret = 0;

      try {
        ret = this.enableISP(ref hWnd, index, ref TargetID, ref TargetFlashInfo, isBackup, ref backupSelection, false, setting);
      } catch {
      }
      LogHelper.Log("EnableISP:" + ret);
      return ret;
    }

    /// <summary>
    /// Passes 1 as the enable argument together with the stored flash info, the buffer and the chip
    /// ID.
    /// </summary>
    public int StartEEPROM_WP(IntPtr hWnd, IntPtr dataBuffer, int index) {
      int ret = 0;
      try {
        ret = this.eeprom_WP(ref hWnd, index, 1, ref TargetFlashInfo, dataBuffer, ref TargetID);
      } catch {
      }
      LogHelper.Log("EEPROM WP:" + ret);

      return ret;

    }
    /// <summary>
    /// hWnd is accepted but not passed to the native erase, and the dual-firmware flag is false.
    /// </summary>
    public int StartScalerErase(IntPtr hWnd, int index) {
      int ret = 0;
      try {
        ret = this.scalerErase(index, ref TargetID, ref TargetFlashInfo, false);
      } catch {
      }
      LogHelper.Log("Scaler erase:" + ret);

      return ret;

    }

    public int StartScalerProgram(IntPtr hWnd, IntPtr dataBuffer, int index) {
      int ret = 0;
      try {
        ret = this.scalerProgram(ref hWnd, index, ref TargetID, ref TargetFlashInfo, dataBuffer, false);
      } catch {
        Console.WriteLine("scalerProgram catch");
      }
      LogHelper.Log("Scaler program:" + ret);

      return ret;

    }

    /// <summary>
    /// backupSelection is passed by ref, but any value the library writes back lands in the local
    /// parameter copy and is dropped.
    /// </summary>
    public int Disable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection, uint delayTime) {
      int ret = 0;
      try {
        ret = this.disableISP(ref hWnd, index, isBackup, ref backupSelection, delayTime);
      } catch {
      }
      LogHelper.Log("Disable ISP:" + ret);

      return ret; 
    }

    
    /// <summary>
    /// Returns Page from the stored flash info, which is 0 until a native call fills it.
    /// </summary>
    public double GetFileSize() {
      return TargetFlashInfo.Page;
    }

    /// <summary>
    /// If the call throws, the result stays IntPtr.Zero and CurFileSize keeps its previous value;
    /// the message is logged either way.
    /// </summary>
    public IntPtr OpenFW(string fileName, byte modelIndex) {
      IntPtr ret = IntPtr.Zero;
      try {
        uint size = 0;
        ret = this.openFWFile(fileName, modelIndex, ref size);
        CurFileSize = size;
      } catch (Exception e) {
        Console.WriteLine(e.Message);
        LogHelper.Log("Open FW file:" + e.Message);
      }
       LogHelper.Log("Open FW file:" + ret.ToString());
      return ret; 
    }
    /// <summary>
    /// A null or empty panel name turns off the panel name comparison. Only
    /// AccessViolationException is caught, and that case returns 0, which the caller treats as a
    /// mismatch.
    /// </summary>
    public int CheckFileCorrect(IntPtr dataBuffer, byte modelIndex, string panelName) {
      byte ret = 0;
      try {
        bool checkPanelName = true;
        if (String.IsNullOrEmpty(panelName))
          checkPanelName = false;

        ret = this.checkFileModelCorrect(dataBuffer, ref this.TargetFlashInfo, modelIndex, panelName, checkPanelName, CurFileSize);
      } catch (AccessViolationException e) {
        Console.WriteLine(e.Message);
      }
      return ret;
    }
    /// <summary>
    /// Returns 0 both when the native call reports failure and when it throws, so a version of 0
    /// cannot be told apart from an error.
    /// </summary>
    public byte GetHWVersion(int index) {
      byte HWVersion = 0;
      try {
        if (this.getHWVersion(index, ref HWVersion) != 0) {
          return HWVersion;
        }
      } catch {
      }
      return 0;
    }

    /// <summary>
    /// use_Interface starts at 0 and is passed by ref so the library can report the interface in
    /// use; the method returns true only for a nonzero native result.
    /// </summary>
    public bool SetInterface(int index, byte target, out byte use_Interface) {
      use_Interface = 0;
      try {
        if(this.setInterface(index, ref use_Interface, target) != 0) {
          return true;
        }
      } catch {
      }
      return false;
    }


    /// <summary>
    /// The returned value reflects only the main library. The second library is freed separately,
    /// and its handle is reset on its own success whatever the first result was.
    /// </summary>
    private bool ReleaseDll() {
      try {
        bool ret = FreeLibrary(hModule);
        if (ret)
          hModule = 0;
        if (FreeLibrary(hModuleI2C))
          hModuleI2C = 0;

        Console.WriteLine("Release Dll Done");

        return ret;
      } catch {
        return false;
      }
    }

  }
}
