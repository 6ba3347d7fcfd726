/*
 * Drives in-system programming of a scaler chip through two native libraries bound at run time:
 * Init loads both and maps their exports to delegates, and most public methods wrap one delegate
 * call, log its status and turn an exception into a 0 result. Enable_ISP, StartEEPROM_WP,
 * StartScalerErase and StartScalerProgram all pass TargetID and TargetFlashInfo by ref, so these
 * fields carry what the library writes from one call into the next. OpenFW loads a firmware image
 * into fwFile, and CheckFileCorrect and CheckFilePanelName search that image for marker byte
 * sequences themselves rather than asking the library. GetScalerFWFileVersion first queries the
 * hardware version and lets it decide how much of the file the library sees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace FWUpdaterDll.Device
{
    /// <summary>
    /// Needs Init before any delegate-backed call, and OpenFW before the two file checks that scan
    /// fwFile.
    /// </summary>
    internal class Nuvoton_NT68500_I2C
    {
        IntPtr procAddress = IntPtr.Zero;

        #region DLL Delegate
        /// <summary>
        /// Managed signatures for the native exports; each must match its export exactly, and ref
        /// parameters give the library addresses it can write back through.
        /// </summary>
        private delegate int _DisableISP(ref IntPtr hWnd, int index, bool BackUpEDID, ref byte BackupSelection, uint Delay);
        private delegate int _EEPROM_WP(ref IntPtr hWnd, int index, int Enable, ref Flash_Def FlashInfo, byte[] dataBuffer, ref ushort McuId);
        private delegate int _EnableISP(ref IntPtr hWnd, int index, ref ushort McuId, ref Flash_Def FlashInfo, bool BackUpEDID, ref byte BackupSelection, bool ExportEDID, byte Setting);
        private delegate int _GetHWVersion(int index, ref byte HWVersion);
        private delegate int _GetICNumber(out int num);
        private delegate int _GetID(int index, out int id);
        private delegate int _GetScalerFileFWVersion(byte[] DataFileBuffer, uint DataFileBufferSize, byte HW_version, ref byte Version, ref byte Reversion);
        private delegate int _Initial(int index);
        private delegate int _InitialMystic(int index);
        private delegate int _Release(int index);
        private delegate int _ScalerErase(int index, ref ushort McuId, ref Flash_Def FlashInfo, bool DualFwEnable);
        private delegate int _ScalerProgram(ref IntPtr hWnd, int index, ref ushort McuId, ref Flash_Def FlashInfo, byte[] dataPtr, bool DualFwEnable, bool LoadImage, uint size);
        private delegate int _SetID(int index, int id);
        private delegate int _SetInterface(int index, ref byte useInterface, byte targetInterface);
        #endregion



        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        static extern int LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpLibFileName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        static extern IntPtr GetProcAddress(int hModule, [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        static extern bool FreeLibrary(int hModule);

        #region Function Delegate
        /// <summary>
        /// Module handles from LoadLibrary; 0 means not loaded, which InitDll checks on retries and
        /// ReleaseDll restores after a successful free.
        /// </summary>
        int hModule;
        int hModuleI2C;

        _Initial initial;
        _Release release;
        _SetID setID;
        _GetID getID;
        _GetICNumber getICNumber;

        #region MTK function
        _EnableISP enableISP;
        _DisableISP disableISP;
        _EEPROM_WP eeprom_WP;
        _ScalerErase scalerErase;
        _ScalerProgram scalerProgram;
        _SetInterface setInterface;
        #endregion
        
        _GetHWVersion getHWVersion;
        _GetScalerFileFWVersion getScalerFileFWVersion;
        _InitialMystic initialMystic;

        /// <summary>
        /// Written by the library through ref parameters in the ISP, write-protect, erase and
        /// program calls; GetFileSize reads its Page field.
        /// </summary>
        Flash_Def TargetFlashInfo;

        ushort TargetID;

        uint CurFileSize;

        byte[] fwFile;
        #endregion

        #region structure
        /// <summary>
        /// Marshalled to native code with default sequential layout, so field order and widths are
        /// the layout the library expects; Name travels as an inline 46-byte array.
        /// </summary>
        struct Flash_Def
        {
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
        #endregion

        #region Public function
        public bool Release()
        {
            return ReleaseDll();
        }

        public bool Init()
        {
            return InitDll();
        }

        /// <summary>
        /// Calls the I2C-side library's _Initial for one device; true only on a return of exactly
        /// 1, and Init must have bound initialMystic first.
        /// </summary>
        public bool InitMysticDll(int index)
        {
            if (initialMystic(index) == 1)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Private function 
        /// <summary>
        /// Same load-and-bind sequence as the other device wrapper, but against a different pair of
        /// libraries and with the erase, write-protect and interface exports; returns true once
        /// every ISP export is bound.
        /// </summary>
        bool InitDll()
        {
            try {
                // Up to three rounds; a round ends at its first return, so retries happen only
                // when the second block throws.
                for (int i = 0; i < 3; i++) {
                    try {
                        #region Mystic Dll初始化
                        // Skipped once hModuleI2C is set; a load or lookup failure here returns
                        // false at once instead of retrying.
                        if (hModuleI2C == 0) {
                            Thread.Sleep(1000);
                            hModuleI2C = LoadLibrary("PELRAVELMysticDll");
                            if (hModuleI2C == 0) return false;
                            procAddress = GetProcAddress(hModuleI2C, "_Initial");
                            if (procAddress == IntPtr.Zero) return false;
                            initialMystic = (_InitialMystic)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_InitialMystic));

                            #region 客制化版本
                            procAddress = GetProcAddress(hModuleI2C, "_GetHWVersion");
                            if (procAddress == IntPtr.Zero) return false;
                            getHWVersion = (_GetHWVersion)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetHWVersion));
                            #endregion
                        }
                        #endregion
                    }
                    catch { }

                    try {
                        #region 公版
                        if (hModule == 0) {
                            Thread.Sleep(1000);
                            hModule = LoadLibrary("MSIISPDll.dll");
                        }
                        if (hModule == 0) return false;
                        // The delegate is built before the zero check, so a missing export throws
                        // from GetDelegateForFunctionPointer, is swallowed below, and starts
                        // another round.
                        procAddress = GetProcAddress(hModule, "_Initial");
                        initial = (_Initial)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_Initial));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_Release");
                        release = (_Release)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_Release));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_GetICNumber");
                        getICNumber = (_GetICNumber)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetICNumber));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_EnableISP");
                        enableISP = (_EnableISP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_EnableISP));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_DisableISP");
                        disableISP = (_DisableISP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_DisableISP));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_EEPROM_WP");
                        eeprom_WP = (_EEPROM_WP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_EEPROM_WP));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_ScalerErase");
                        scalerErase = (_ScalerErase)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_ScalerErase));

                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_ScalerProgram");
                        scalerProgram = (_ScalerProgram)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_ScalerProgram));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_SetInterface");
                        setInterface = (_SetInterface)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_SetInterface));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_GetScalerFileFWVersion");
                        getScalerFileFWVersion = (_GetScalerFileFWVersion)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetScalerFileFWVersion));
                        if (procAddress == IntPtr.Zero) return false;

                        #endregion

                        Console.WriteLine("Initial Dll Done");

                        return true;
                    }
                    catch (Exception) { }

                }

                // Reached only after all three rounds threw; a zero procAddress from the last
                // lookup makes this false.
                if (hModule == 0 || hModuleI2C == 0 || procAddress == IntPtr.Zero) {
                    return false;
                }
                else {
                    return true;
                }
            }
            catch {
                return false;
            }
            
            
        }

        /// <summary>
        /// Returns the count written through the out parameter and ignores the call's status; with
        /// no try block, any exception reaches the caller.
        /// </summary>
        public int GetDeviceNumber()
        {
            int number = 0;
            getICNumber(out number);
            return number;
        }
        /// <summary>
        /// Reads the file at path outside the try, so a missing file throws to the caller; version
        /// and result stay 0 when the call throws or the hardware version is not 0, 1 or 2.
        /// </summary>
        public int GetScalerFWFileVersion(string path, int index, out int version)
        {
            int result = 0;
            byte ver = 0;
            byte rev = 0;
            byte[] fwFile = File.ReadAllBytes(path);
            // GetHWVersion returns 0 on failure, so a failed query takes the full-length branch
            // below.
            byte hwVersion = GetHWVersion(index);

            try {
                if (hwVersion == 0 || hwVersion == 1) {
                    result = getScalerFileFWVersion(fwFile, (uint)fwFile.Length, hwVersion, ref ver, ref rev);
                }
                else if (hwVersion == 2) {
                    // Hardware version 2 shows the library at most 0xF800 (63488) bytes: a
                    // 100000-byte file passes 63488, a 40000-byte file passes 40000.
                    result = getScalerFileFWVersion(fwFile, (uint)Math.Min(fwFile.Length, 0xF800), hwVersion, ref ver, ref rev);
                }
            }
            catch (Exception ex) {
                Console.WriteLine(ex.Message);
            }


            version = ver;
            return result;
        }
        /// <summary>
        /// Returns the library status, or 0 when the call throws; setting is forwarded unchanged
        /// and ExportEDID is fixed to false.
        /// </summary>
        public int Enable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection, byte setting)
        {
            int isSuccess = 0;
            try {
                isSuccess = enableISP(ref hWnd, index, ref TargetID, ref TargetFlashInfo, isBackup, ref backupSelection, false, setting);
            }
            catch (Exception ex) {
                Console.WriteLine(ex.Message);
            }
            LogHelper.Log("EnableISP:" + isSuccess.ToString());
            return isSuccess;
        }

        /// <summary>
        /// Calls _EEPROM_WP with Enable fixed at 1 and dataBuffer plus the shared TargetFlashInfo
        /// and TargetID; returns its status, or 0 when it throws.
        /// </summary>
        public int StartEEPROM_WP(IntPtr hWnd, byte[] dataBuffer, int index)
        {
            int isSuccess = 0;
            try {
                isSuccess = eeprom_WP(ref hWnd, index, 1, ref TargetFlashInfo, dataBuffer, ref TargetID);
            }
            catch { }
            LogHelper.Log("EEPROM WP:" + isSuccess.ToString());
            return isSuccess;
        }

        /// <summary>
        /// Erases with DualFwEnable fixed to true using the shared target fields; returns the
        /// status, or 0 when the call throws.
        /// </summary>
        public int StartScalerErase(IntPtr hWnd, int index)
        {
            int isSuccess = 0;
            try {
                isSuccess = scalerErase(index, ref TargetID, ref TargetFlashInfo, true);
            }
            catch { }
            LogHelper.Log("Scaler erase:" + isSuccess.ToString());
            return isSuccess;
        }

        /// <summary>
        /// Programs dataBuffer with DualFwEnable true and LoadImage false, passing its length as
        /// size; a null dataBuffer throws inside the try, so the result is 0.
        /// </summary>
        public int StartScalerProgram(IntPtr hWnd, byte[] dataBuffer, int index)
        {
            int isSuccess = 0;



            try {
                isSuccess = scalerProgram(ref hWnd, index, ref TargetID, ref TargetFlashInfo, dataBuffer, true, false, (uint)dataBuffer.Length);
            }
            catch {
                Console.WriteLine("scalerProgram catch");
            }

            LogHelper.Log("Scaler program:" + isSuccess.ToString());
            return isSuccess;
        }

        /// <summary>
        /// Forwards isBackup and backupSelection to _DisableISP along with delayTime; returns the
        /// status, or 0 when the call throws.
        /// </summary>
        public int Disable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection, uint delayTime)
        {
            int isSuccess = 0;
            try {
                isSuccess = disableISP(ref hWnd, index, isBackup, ref backupSelection, delayTime);
            }
            catch { }
            LogHelper.Log("Disable ISP:" + isSuccess.ToString());
            return isSuccess;
        }

        /// <summary>
        /// Page as last written by the library into TargetFlashInfo, widened to double.
        /// </summary>
        public double GetFileSize()
        {
            return TargetFlashInfo.Page;
        }

        /// <summary>
        /// Reads the whole file into fwFile and records its path; returns (IntPtr)1 on success and
        /// IntPtr.Zero when reading throws.
        /// </summary>
        public IntPtr OpenFW(string fileName, byte modelIndex)
        {
            IntPtr result = IntPtr.Zero;
            try {
                // Cleared first so that a failed read leaves fwFile null rather than holding the
                // previous image.
                fwFile = null;
                filePath = fileName;
                fwFile = File.ReadAllBytes(fileName);
                if (fwFile != null) {
                    result = (IntPtr)1;
                }
            }
            catch (Exception ex) {
                Console.WriteLine(ex.Message);
                LogHelper.Log("Open FW file:" + ex.Message);
            }

            LogHelper.Log("Open FW file:" + result.ToString());
            return result;
        }

        /// <summary>
        /// Scans fwFile for an eight-byte marker followed by a byte equal to modelIndex; returns 1
        /// on the first match and 0 otherwise.
        /// </summary>
        public int CheckFileCorrect(IntPtr dataBuffer, byte modelIndex, string panelName)
        {
            byte isCorrect = 0;

            try {
                // The bound i < Length - 8 keeps i + 8 inside the array; only
                // AccessViolationException is caught, so calling this before OpenFW has loaded
                // fwFile throws to the caller.
                for (int i = 0; i < fwFile.Length - 8; i++) {

                    if (fwFile[i] == 0x55 &&
                    fwFile[i + 1] == 0xAA &&
                    fwFile[i + 2] == 0x66 &&
                    fwFile[i + 3] == 0x99 &&
                    fwFile[i + 4] == 0x55 &&
                    fwFile[i + 5] == 0x41 &&
                    fwFile[i + 6] == 0x52 &&
                    fwFile[i + 7] == 0x54 &&
                    fwFile[i + 8] == modelIndex) {
                        isCorrect = 0x01;
                        break;
                    }
                }
            }
            catch (AccessViolationException ex) {
                Console.WriteLine(ex.Message);
            }

            return isCorrect;
        }

        /// <summary>
        /// Finds a nine-byte marker in fwFile, reads a length byte right after it and decodes that
        /// many following bytes as ASCII, then returns 1 on an exact, case-sensitive match with
        /// panelName, else 0.
        /// </summary>
        public int CheckFilePanelName(string panelName)
        {
            string filePanelName = string.Empty;

            asciiByteArray.Clear();

            // The bound i < Length - 9 keeps the length byte at i + 9 inside the array.
            for (int i = 0; i < fwFile.Length - 9; i++) {
                if (fwFile[i] == 0x55 &&
                    fwFile[i + 1] == 0xAA &&
                    fwFile[i + 2] == 0x66 &&
                    fwFile[i + 3] == 0x99 &&
                    fwFile[i + 4] == 0x50 &&
                    fwFile[i + 5] == 0x41 &&
                    fwFile[i + 6] == 0x4E &&
                    fwFile[i + 7] == 0x45 &&
                    fwFile[i + 8] == 0x4C) {

                    // The byte at i + 9 is the name length: a value of 4 takes the four bytes from
                    // i + 10 to i + 13.
                    for (int j = 0; j < fwFile[i + 9]; j++) {
                        asciiByteArray.Add(fwFile[i + 10 + j]);
                    }

                    filePanelName = asciiEncoding.GetString(asciiByteArray.ToArray());

                    break;
                }
            }

            // With no marker found filePanelName stays empty, so only an empty panelName matches;
            // a null panelName never matches.
            if (filePanelName.Equals(panelName)) {
                return 1;
            }

            return 0;
        }

        public byte[] GetFWFile() => fwFile;

        /// <summary>
        /// Returns the version only when the I2C-side call reports non-zero, and 0 when it reports
        /// zero or throws, so a failure reads the same as version 0.
        /// </summary>
        public byte GetHWVersion(int index)
        {
            byte hwVersion = 0;
            try {
                if (getHWVersion(index, ref hwVersion) != 0) {
                    return hwVersion;
                }
            }
            catch (Exception ex) {
                Console.WriteLine(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// use_Interface starts at 0 and is passed by ref for the library to fill; true when the
        /// call returns non-zero, false when it returns 0 or throws.
        /// </summary>
        public bool SetInterface(int index, byte target, out byte use_Interface)
        {
            use_Interface = 0;
            try {
                if (setInterface(index, ref use_Interface, target) != 0) {
                    return true;
                }
            }
            catch { }

            return false;
        }
        #endregion

        #region Release Dll
        /// <summary>
        /// Frees both modules and zeroes each handle only when its own free succeeds; the return
        /// value reflects hModuleI2C alone.
        /// </summary>
        bool ReleaseDll()
        {
            try {
                if (FreeLibrary(hModule)) {
                    hModule = 0;
                }
                bool isSuccess = FreeLibrary(hModuleI2C);
                if (isSuccess) {
                    hModuleI2C = 0;
                }
                Console.WriteLine("Release Dll Done");

                return isSuccess;
            }
            catch {
                return false;
            }
            
        }
        #endregion

        #region Temp
        /// <summary>
        /// Scratch list and decoder for CheckFilePanelName, cleared at the start of each scan.
        /// </summary>
        List<byte> asciiByteArray = new List<byte>();
        ASCIIEncoding asciiEncoding = new ASCIIEncoding();

        string filePath = string.Empty;
        #endregion
    }
}
