/*
 * Wraps two native Windows libraries loaded at run time to drive in-system programming of a scaler
 * chip and to read facts out of firmware files. Init loads both with LoadLibrary and binds their
 * exports to delegates through GetProcAddress, and every later device or file call goes through
 * those delegates. Enable_ISP and StartScalerProgram both pass TargetID and TargetFlashInfo by
 * ref, so whatever the library writes into them during one call is what the next call receives.
 * OpenFW keeps a whole firmware image in memory for GetFWFile, while the GetScalerFW* helpers
 * re-read a file from a path and ask the library for its model index, version or panel name.
 * Release frees both library handles.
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
    /// Library handles and bound delegates live per instance, so each instance needs a successful
    /// Init before any delegate-backed call.
    /// </summary>
    public class MediaTek
    {
        /// <summary>
        /// Scratch slot for the most recent GetProcAddress result; InitDll also reads it after its
        /// retry loop to decide the outcome.
        /// </summary>
        IntPtr procAddress = IntPtr.Zero;

        #region DLL Functions
        /// <summary>
        /// Returns the module handle as an int; 0 means the load failed, which InitDll treats as
        /// fatal.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        static extern int LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpLibFileName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        static extern IntPtr GetProcAddress(int hModule, [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        static extern bool FreeLibrary(int hModule);
        #endregion

        #region DLL Delegate
        /// <summary>
        /// Managed signatures for the native exports; each must match its export's parameters
        /// exactly, and every ref parameter hands the library an address it can write back through.
        /// </summary>
        private delegate int _BackupMTK(ref IntPtr hWnd, int index, ref byte BackupSelection, ushort i2c_freq);
        private delegate int _EnableMTKISP(ref IntPtr hWnd, int index, ref ushort McuId, ref Flash_Def FlashInfo, bool BackUp, ref byte BackupSelection, bool ExportBackup, ushort i2c_freq);
        private delegate int _ExitMTKISP(ref IntPtr hWnd, int index, uint Delay);
        private delegate int _GetHWVersion(int index, ref byte HWVersion);
        private delegate int _GetICNumber(out int num);
        private delegate int _GetID(int index, out int id);
        private delegate int _GetScalerFileFWVersion(byte[] DataFileBuffer, uint DataFileBufferSize, byte HW_version, ref byte Version, ref byte Reversion);
        private delegate int _GetScalerFileModelIndex(byte[] DataFileBuffer, uint DataFileBufferSize, byte HW_version, ref byte ModelIndex, ref byte Reversion);
        private delegate int _GetScalerFilePanelName(byte[] DataFileBuffer, uint DataFileBufferSize, byte HW_version, byte[] PanelName, ref byte Reversion);
        private delegate int _Initial(int index);
        private delegate int _InitialMystic(int index);
        private delegate int _ProgramMTKISP(ref IntPtr hWnd, int index, ref ushort McuId, ref Flash_Def FlashInfo, byte[] DataFileBuffer, uint DataFileBufferSize, bool BackUp, ref byte BackupSelection, ref byte ActionSelection);
        private delegate int _Release(int index);
        private delegate int _SetID(int index, int id);
        private delegate int _UpdateMTK(ref IntPtr hWnd, int index, byte[] DataFileBuffer, uint DataFileBufferSize, ref byte UpdateSelection, ushort i2c_freq);
        #endregion

        /// <summary>
        /// Module handles from LoadLibrary; 0 means not loaded, which InitDll checks to avoid
        /// loading again on retries and ReleaseDll restores after a successful free.
        /// </summary>
        int hModule;
        int hModuleI2C;

        _Initial initial;
        _Release release;
        _SetID setID;
        _GetID getID;
        _GetICNumber getICNumber;

        #region MTK公版 function
        _EnableMTKISP enableISP;
        _ProgramMTKISP scalerProgram;
        _ExitMTKISP disableISP;
        _UpdateMTK updateMTK;
        _BackupMTK backupMTK;
        #endregion

        _GetHWVersion getHWVersion;
        _GetScalerFileFWVersion getScalerFileFWVersion;
        _GetScalerFileModelIndex getScalerFileModelIndex;
        _GetScalerFilePanelName getScalerFilePanelName;

        _InitialMystic initialMystic;

        /// <summary>
        /// Written by the library through ref parameters in Enable_ISP and StartScalerProgram;
        /// GetFileSize reads its Page field, which stays 0 until such a call has set it.
        /// </summary>
        Flash_Def TargetFlashInfo;

        ushort TargetID;

        uint CurFileSize;

        byte[] fwFile;

        #region struct
        /// <summary>
        /// Marshalled by value to native code with default sequential layout, so field order and
        /// widths are the native layout; Name travels as an inline 46-byte array, and any change
        /// here changes what the library reads and writes.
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

        /// <summary>
        /// Scratch list and decoder used by GetScalerFWFilePanelName; the list is cleared before
        /// each use, so it holds only the latest name.
        /// </summary>
        List<byte> asciiByteArray = new List<byte>();
        ASCIIEncoding asciiEncoding = new ASCIIEncoding();

        string filePath = string.Empty;
        public bool Release()
        {
            return ReleaseDll();
        }

        public bool Init()
        {
            return InitDll();
        }

        /// <summary>
        /// Calls the I2C-side library's _Initial for one device index; true only when it returns
        /// exactly 1, and Init must have bound initialMystic first.
        /// </summary>
        public bool InitMysticDll(int index)
        {
            if (initialMystic(index) == 1)
            {
                return true;
            }
            return false;
        }

        #region Private function
        /// <summary>
        /// Loads the I2C-side library once, then the ISP library, binding each listed export;
        /// returns true as soon as every ISP export is bound, and false when a library will not
        /// load or an I2C-side export is missing.
        /// </summary>
        bool InitDll()
        {
            try
            {
                // Up to three rounds; a round ends at its first return, so another round runs only
                // after an exception in the second block is swallowed.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        #region Mystic Dll初始化
                        // Skipped once hModuleI2C is set, so later rounds do not load it again; a
                        // load or lookup failure here returns false at once instead of retrying.
                        if (hModuleI2C == 0)
                        {
                            // Each load waits one second first, so Init takes at least a second or
                            // two.
                            Thread.Sleep(1000);
                            hModuleI2C = LoadLibrary("PELRAVELMysticDll_MTK");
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

                    try
                    {
                        #region 公版
                        if (hModule == 0)
                        {
                            Thread.Sleep(1000);
                            hModule = LoadLibrary("MSIISPDll_MTK.dll");
                        }
                        if (hModule == 0) return false;

                        // The delegate is built before the zero check, so a missing export makes
                        // GetDelegateForFunctionPointer throw; the catch below swallows that and
                        // the loop starts another round.
                        procAddress = GetProcAddress(hModule, "_Initial");
                        initial = (_Initial)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_Initial));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_Release");
                        release = (_Release)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_Release));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_GetICNumber");
                        getICNumber = (_GetICNumber)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetICNumber));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_EnableMTKISP");
                        enableISP = (_EnableMTKISP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_EnableMTKISP));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_ExitMTKISP");
                        disableISP = (_ExitMTKISP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_ExitMTKISP));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_ProgramMTKISP");
                        scalerProgram = (_ProgramMTKISP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_ProgramMTKISP));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_GetScalerFileFWVersion");
                        getScalerFileFWVersion = (_GetScalerFileFWVersion)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetScalerFileFWVersion));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_GetScalerFileModelIndex");
                        getScalerFileModelIndex = (_GetScalerFileModelIndex)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetScalerFileModelIndex));
                        if (procAddress == IntPtr.Zero) return false;

                        procAddress = GetProcAddress(hModule, "_GetScalerFilePanelName");
                        getScalerFilePanelName = (_GetScalerFilePanelName)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetScalerFilePanelName));
                        if (procAddress == IntPtr.Zero) return false;
                        #endregion

                        Console.WriteLine("Initial Dll Done");

                        return true;
                    }
                    catch (Exception) { }
                }

                // Reached only when all three rounds threw in the second block; a zero procAddress
                // left by a missing export makes this return false.
                if (hModule == 0 || hModuleI2C == 0 || procAddress == IntPtr.Zero)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }


        }


        /// <summary>
        /// Returns the device count the library writes through the out parameter and ignores the
        /// call's own status; it has no try block, so any exception reaches the caller.
        /// </summary>
        public int GetDeviceNumber()
        {
            int number = 0;
            getICNumber(out number);
            return number;
        }

        /// <summary>
        /// Returns the library's status, or 0 when the call throws; the status is logged either
        /// way.
        /// </summary>
        public int Enable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection)
        {
            int isSuccess = 0;
            try
            {
                // ExportBackup is fixed to false and i2c_freq to 400; TargetID and TargetFlashInfo
                // go by ref, so what the library stores there is kept for StartScalerProgram and
                // GetFileSize.
                isSuccess = enableISP(ref hWnd, index, ref TargetID, ref TargetFlashInfo, isBackup, ref backupSelection, false, 400);

            }
            catch (Exception ex)
            {                
                Console.WriteLine(ex.Message);
            }
            LogHelper.Log("EnableISP:" + isSuccess.ToString());
            return isSuccess;
        }

        /// <summary>
        /// Flashes dataBuffer to the device at index using the TargetID and TargetFlashInfo left by
        /// earlier calls; returns the library status, or 0 when the call throws.
        /// </summary>
        public int StartScalerProgram(IntPtr hWnd, byte[] dataBuffer, int index)
        {
            int isSuccess = 0;
            byte backupSelection = 0;//HW要求為0
            // Passed by ref as ActionSelection, fixed at 3 for every program call.
            byte updateSelection = 3;

            try
            {
                // BackUp is always true here; a null dataBuffer throws on Length inside the try,
                // so the method logs and returns 0.
                isSuccess = scalerProgram(ref hWnd, index, ref TargetID, ref TargetFlashInfo, dataBuffer, (uint)dataBuffer.Length, true, ref backupSelection, ref updateSelection);
            }
            catch
            {
                Console.WriteLine("scalerProgram catch");
            }
            LogHelper.Log("Scaler program:" + isSuccess.ToString());
            return isSuccess;
        }

        /// <summary>
        /// Returns the status from _ExitMTKISP, or 0 when the call throws.
        /// </summary>
        public int Disable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection, uint delayTime)
        {
            int isSuccess = 0;
            try
            {
                isSuccess = disableISP(ref hWnd, index, delayTime);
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
        /// Reads the whole file into fwFile for GetFWFile and records its path; returns (IntPtr)1
        /// on success and IntPtr.Zero when reading throws, logging the outcome.
        /// </summary>
        public IntPtr OpenFW(string fileName, byte modelIndex)
        {
            IntPtr result = IntPtr.Zero;
            try
            {
                // Cleared first so that a failed read leaves fwFile null rather than holding the
                // previous image.
                fwFile = null;
                filePath = fileName;
                fwFile = File.ReadAllBytes(fileName);
                if (fwFile != null)
                {
                    result = (IntPtr)1;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                LogHelper.Log("Open FW file:" + ex.Message);
            }

            LogHelper.Log("Open FW file:" + result.ToString());
            return result;
        }

        public byte[] GetFWFile() => fwFile;

        /// <summary>
        /// Returns the version only when the I2C-side call reports non-zero, and 0 when it reports
        /// zero or throws, so a failure reads the same as version 0.
        /// </summary>
        public byte GetHWVersion(int index)
        {
            byte hwVersion = 0;
            try
            {
                if (getHWVersion(index, ref hwVersion) != 0)
                {
                    return hwVersion;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Reads the file twice through the helpers below; false if either library call returns 0.
        /// </summary>
        public bool CheckFileCorrect(string path, byte modelIndex, string panelName)
        {
            int isSuccess = 0;
            string pNameFile = string.Empty;
            isSuccess = GetScalerFWFileModelIndex(path, out int modelIndex_file);
            if (isSuccess == 0) return false;

            isSuccess = GetScalerFWFilePanelName(path, out pNameFile);
            if (isSuccess == 0) return false;

            // An empty or null panelName skips the name test; e.g. modelIndex 2 against a file
            // index of 2 passes with panelName "", while panelName "X" also needs the file's name
            // to be exactly "X".
            if (modelIndex == modelIndex_file && (string.IsNullOrEmpty(panelName) || panelName == pNameFile))
                return true;
            else
                return false;

        }
        #endregion


        #region GetFile Func

        //哪個IC檔(用在爬兩個IC的檔用Src[0]檢查)
        public int GetScalerFWFileModelIndex(string path, out int modelIndex)
        {
            // Reads the file at path, not the fwFile field, and ReadAllBytes sits outside the try,
            // so a missing file throws to the caller; HW_version is fixed at 3, and modelIndex
            // stays 0 if the library call throws.
            int result = 0;
            byte mIndex = 0;
            byte rev = 0;
            byte[] fwFile = File.ReadAllBytes(path);
            try
            {
                result = getScalerFileModelIndex(fwFile, (uint)fwFile.Length, 3, ref mIndex, ref rev);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            modelIndex = mIndex;
            return result;
        }
        public int GetScalerFWFileVersion(string path, out int version)
        {
            // Same pattern as the model-index helper: the file is read outside the try, HW_version
            // is 3, and version stays 0 when the call throws.
            int result = 0;
            byte ver = 0;
            byte rev = 0;
            byte[] fwFile = File.ReadAllBytes(path);
            try
            {
                result = getScalerFileFWVersion(fwFile, (uint)fwFile.Length, 3, ref ver, ref rev);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            version = ver;
            return result;
        }

        public int GetScalerFWFilePanelName(string path, out string panel)
        {
            int result = 0;
            // Fixed 256-byte buffer the library writes the name into; after ASCII decoding, NUL
            // bytes at either end are trimmed, so "ABC" followed by zeros becomes "ABC".
            byte[] data = new byte[0x100];
            byte rev = 0;
            byte[] fwFile = File.ReadAllBytes(path);
            try
            {
                result = getScalerFilePanelName(fwFile, (uint)fwFile.Length, 3, data, ref rev);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            try
            {
                asciiByteArray.Clear();
                asciiByteArray.AddRange(data);
                panel = asciiEncoding.GetString(asciiByteArray.ToArray()).Trim('\0');
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                panel = string.Empty;
            }

            return result;
        }
        #endregion

        #region Release Dll
        /// <summary>
        /// Frees both modules and zeroes each handle only when its own free succeeds; the return
        /// value reflects hModuleI2C alone, so a failed free of hModule still returns true when
        /// hModuleI2C frees.
        /// </summary>
        bool ReleaseDll()
        {
            try
            {
                if (FreeLibrary(hModule))
                {
                    hModule = 0;
                }
                bool isSuccess = FreeLibrary(hModuleI2C);
                if (isSuccess)
                {
                    hModuleI2C = 0;
                }
                Console.WriteLine("Release Dll Done");

                return isSuccess;
            }
            catch
            {
                return false;
            }

        }
        #endregion


    }

}
