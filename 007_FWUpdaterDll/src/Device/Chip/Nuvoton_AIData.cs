/*
 * Loads two native libraries at run time, binds their exported functions to delegates and wraps
 * them for flashing a scaler chip in ISP mode and for checking firmware files. Init must succeed
 * before any wrapper is called, and Release frees both libraries afterwards. The flash calls share
 * TargetID and TargetFlashInfo by ref, so whatever the native enable call writes into them is
 * handed to the later EEPROM, erase and program calls. OpenFW reads a firmware file into fwFile,
 * which CheckFileCorrect, CheckFilePanelName and GetFWFile then read.
 */
using FWUpdaterDll;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace FWUpdaterDll.Device.Chip
{
    internal class Nuvoton_AIData
    {
        /// <summary>
        /// Library handles from LoadLibrary, with 0 meaning not loaded; ReleaseDll sets a handle
        /// back to 0 once it is freed, so a later InitDll loads that library again.
        /// </summary>
        int hModule = 0;            
        int hModuleI2C = 0;

        /// <summary>
        /// Scratch slot for each export lookup in InitDll; its last value is also tested after the
        /// retry loop.
        /// </summary>
        IntPtr procAddress = IntPtr.Zero;

        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern int LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpLibFileName);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        private static extern IntPtr GetProcAddress(int hModule, [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibrary(int hModule);


        /// <summary>
        /// Passed by ref to the native ISP calls, so the field order and sizes make up its native
        /// layout; Name is marshalled as a fixed 46-byte inline array.
        /// </summary>
        private struct Flash_Def
        {
            public Byte En;             // enable of this structure  if enable,programmer would try search flashs in database
            public Byte ID1;            // flash ID1
            public Byte ID2;            // ﬂash id2
            public Byte ID3;            // flash id3
            public Byte FE2P;
            public Byte ByteWrite;
            public Byte SE_Code;        // block erase code (4/32KB)
            public Byte BE32K_Code;     // block erase code (64/32KB)
            public Byte BE64K_Code;     // block erase code (64KB)
            public Byte CE_Code;        // chip erase code
            public uint Page;
            public ushort SE_Time;      // block erase time-out in mS
            public ushort BE32K_TimeOut;    // block erase time-out in mS (64/32KB)
            public ushort BE64K_TimeOut;    // block erase time-out in mS (64KB)
            public uint CE_Time;        // Chip erase time-out in mS
            
            [System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 46)]
            public Byte[] Name;

        }

        /// <summary>
        /// Remembers the path given to OpenFW, assigned before the read, so it is set even when the
        /// read fails.
        /// </summary>
        private string filePath = string.Empty;
        /// <summary>
        /// Reused buffer for the panel-name bytes; CheckFilePanelName clears it at the start of
        /// each call.
        /// </summary>
        private List<byte> asciiByteArray = new List<byte>();
        private ASCIIEncoding asciiEncoding = new ASCIIEncoding();

        private delegate int _Initial(
           int index); // [in]: index

        private bool InitDll()
        {
            try
            {
                // Up to three passes; each load waits one second first. A zero handle or a missing
                // export returns false at once, so only an exception leads to another pass.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        // The first library is loaded and bound only while its handle is 0, so a
                        // handle kept from an earlier pass is reused.
                        if (hModuleI2C == 0)
                        {
                            System.Threading.Thread.Sleep(1000);
                            hModuleI2C = LoadLibrary("PELRAVELMysticDll_MTK");
                            if (hModuleI2C == 0)
                            {
                                return false;
                            }
                            procAddress = GetProcAddress(hModuleI2C, "_Initial");
                            if (procAddress == IntPtr.Zero)
                            {
                                return false;
                            }
                            initialMystic = (_InitialMystic)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_InitialMystic));
                            procAddress = GetProcAddress(hModuleI2C, "_GetHWVersion");
                            if (procAddress == IntPtr.Zero)
                            {
                                return false;
                            }
                            getHWVersion = (_GetHWVersion)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetHWVersion));
                        }
                    }
                    catch { }

                    try
                    {
                        // The second library is loaded only if no handle is held, but its exports
                        // are looked up again on every pass that reaches this point.
                        if (hModule == 0)
                        {
                            System.Threading.Thread.Sleep(1000);
                            hModule = LoadLibrary("MSIISPDll_MTK.dll");
                        }
                        if (hModule == 0)
                        {
                            return false;
                        }
                        procAddress = GetProcAddress(hModule, "_Initial");
                        initial = (_Initial)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_Initial));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }
                        procAddress = GetProcAddress(hModule, "_Release");
                        release = (_Release)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_Release));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }

                        procAddress = GetProcAddress(hModule, "_GetICNumber");
                        getICNumber = (_GetICNumber)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetICNumber));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }
                        procAddress = GetProcAddress(hModule, "_EnableISP");
                        enableISP = (_EnableISP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_EnableISP));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }

                        procAddress = GetProcAddress(hModule, "_DisableISP");
                        disableISP = (_DisableISP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_DisableISP));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }
                        procAddress = GetProcAddress(hModule, "_EEPROM_WP");
                        eeprom_WP = (_EEPROM_WP)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_EEPROM_WP));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }
                        procAddress = GetProcAddress(hModule, "_ScalerErase");
                        scalerErase = (_ScalerErase)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_ScalerErase));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }
                        procAddress = GetProcAddress(hModule, "_ScalerProgram");
                        scalerProgram = (_ScalerProgram)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_ScalerProgram));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }

                        procAddress = GetProcAddress(hModule, "_SetInterface");
                        setInterface = (_SetInterface)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_SetInterface));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }

                        procAddress = GetProcAddress(hModule, "_GetScalerFileFWVersion");
                        getScalerFileFWVersion = (_GetScalerFileFWVersion)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetScalerFileFWVersion));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }

                        procAddress = GetProcAddress(hModule, "_CheckAIData");
                        checkAIData = (_CheckAIData)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_CheckAIData));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }

                        // Reaching here means every export of the second library resolved;
                        // returning true ends the retry loop.
                        Console.WriteLine("Initial Dll Done");
                        return true;
                    }
                    catch (Exception)
                    { }
                }

                // Reached only when the second block threw on all three passes; success is then
                // judged from the handles and the last lookup.
                if (hModule == 0 || hModuleI2C == 0 || procAddress == IntPtr.Zero)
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
        /// Frees both native libraries; after this the delegate fields still point into unloaded
        /// code, so Init must run again before any wrapper is used.
        /// </summary>
        public bool Release()
        {
            return ReleaseDll();
        }

        public bool Init()
        {
            return InitDll();
        }

        /// <summary>
        /// Needs a successful Init to bind initialMystic; only a native return of exactly 1 counts
        /// as success, and an exception here is not caught.
        /// </summary>
        public bool InitMysticDll(int index)
        {
            if (initialMystic(index) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Export signatures; the marshalling attributes on each parameter fix how values cross
        /// into the native code, so they must match the library exports.
        /// </summary>
        private delegate int _Release(
            int index); // [in]: index
        private delegate int _InitialMystic(
            int index); // [in]: index
        private delegate int _SetID(
            int index,
            int id); // [in]: id
        private delegate int _GetID(
            int index,
            [MarshalAs(UnmanagedType.U4)] out int id); // [out]:idbuf
        private delegate int _GetICNumber(
            [MarshalAs(UnmanagedType.U4)] out int num); 
        private delegate int _EnableISP(
            ref IntPtr hWnd,
            int index,
            ref UInt16 McuId,  // [out]: mcu id
            ref Flash_Def FlashInfo,  // [in]: something about flash
            bool BackUpEDID,  // [in]: Backup content(EDID)
            ref byte BackupSelection,  // [in]: Flash Selection (Main/Backup/Both)
            bool ExportEDID,  // [in]: Export content(EDID)
            byte Setting   // [in]: Setting for pin configuration (0x00 --> no change, 0x01 --> SCL0/SDA0,0x10 --> SCL1/SDA1,0x11 --> SCL0/SDA0,SCL1/SDA1)
            );

        private delegate int _DisableISP(
            ref IntPtr hWnd,
            int index,
            bool BackUpEDID,  // [in]: Backup EDID
            ref byte BackupSelection,  // [in]: Flash Selection (Main/Backup/Both)
            [MarshalAs(UnmanagedType.U4)] uint Delay   // [in]: Programmer would after <Delay> ms to write reset command to Mcu
            );

        private delegate int _EEPROM_WP(
            ref IntPtr hWnd,
            int index,
            int Enable,  // [in]: enable eeprom
            ref Flash_Def FlashInfo,  // [in]: flash information, programmer would define the structure of flash
            byte[] dataBuffer,  // [in]: data
            ref UInt16 McuId  // [in]: Mcu ID(as protect check)
            );


        private delegate int _ScalerErase(
            int index, // [in]: index
            ref UInt16 McuId,  // [in]: Mcu ID(as protect check)
            ref Flash_Def FlashInfo,  // [in]: flash information, programmer would define the structure of flash
            bool DualFwEnable  // [in]: program dual fw header
            );
        private delegate int _ScalerProgram(
            ref IntPtr hWnd,
            int index,
            ref UInt16 McuId,  // [in]: Mcu ID(as protect check)
            ref Flash_Def FlashInfo,  // [in]: flash information, programmer would define the structure of flash
            byte[] dataPtr,  // [in]: data
            bool DualFwEnable,  // [in]: program dual fw header
            bool LoadImage,  // [in]: Loading image
            [MarshalAs(UnmanagedType.U4)] uint size  // [in]: size
            );
        private delegate int _SetInterface(
            int index, // [in]: index
            ref byte useInterface, // [out]: Interface type
            byte targetInterface // [in]: Target interface
            );

          /// <summary>
          /// GetHWVersion treats a nonzero return as success and reads the version from HWVersion.
          /// </summary>
          private delegate int _GetHWVersion(
            int index, // [in]: Index
            ref byte HWVersion // [out]: HW Version
            );

        private delegate int _GetScalerFileFWVersion(
           [MarshalAs(UnmanagedType.LPArray)]byte[] DataFileBuffer, // [in]: data
           [MarshalAs(UnmanagedType.U4)] uint DataFileBufferSize, // [in]: Data buffer size
           byte HW_version, // [in]: HW version
           ref byte Version, // [out]: Version char
           ref byte Reversion // [out]: Reversion char
           );

        private delegate int _CheckAIData(
           [MarshalAs(UnmanagedType.LPArray)]byte[] DataFileBuffer, // [in]: data
           [MarshalAs(UnmanagedType.U4)] uint DataFileBufferSize // [in]: Data buffer size
           );


        /// <summary>
        /// Bound by InitDll from the library exports and null until then. Calling a wrapper earlier
        /// throws NullReferenceException; GetDeviceNumber and InitMysticDll let it propagate, and
        /// the other wrappers catch it and return 0 or false.
        /// </summary>
        _Initial initial;
        _InitialMystic initialMystic;
        _Release release;
        _SetID setID;
        _GetID getID;
        _GetICNumber getICNumber;
        _EnableISP enableISP;
        _DisableISP disableISP;
        _EEPROM_WP eeprom_WP;
        _ScalerErase scalerErase;
        _ScalerProgram scalerProgram;
        _SetInterface setInterface;
        _GetHWVersion getHWVersion;
        _GetScalerFileFWVersion getScalerFileFWVersion;
        _CheckAIData checkAIData;
        /// <summary>
        /// Shared state for the flash calls: each one passes these by ref, so values the native
        /// code writes during Enable_ISP carry into StartEEPROM_WP, StartScalerErase and
        /// StartScalerProgram.
        /// </summary>
        Flash_Def TargetFlashInfo;

        UInt16 TargetID;
        UInt32 CurFileSize;
        /// <summary>
        /// The native return code is ignored; the count comes only from the out parameter.
        /// </summary>
        public int GetDeviceNumber()
        {
            int num = 0;
            getICNumber(out num);
            return num;
        }

        /// <summary>
        /// Reads the whole file, asks the device for its hardware version and calls the native
        /// parser; the minor byte in res is read but not returned. For versions 0 and 1 the full
        /// length is passed. For version 2 at most 62 KB is passed, so a 100000-byte file is passed
        /// as 63488 bytes. For any other version no call is made, and the method returns 0 with
        /// version 0.
        /// </summary>
        public int GetScalerFWFileVersion(string path, int index, out int version)
        {
            int rev = 0;
            byte ver = 0;
            byte res = 0;
            byte[] rawFile = File.ReadAllBytes(path);
            // GetHWVersion returns 0 both for a failed read and for a real version 0, so a failed
            // read takes the full-length branch.
            byte hwVersion = GetHWVersion(index);
            try
            {
                if ((hwVersion == 0x00) || (hwVersion == 0x01))
                {
                    rev = getScalerFileFWVersion(rawFile, (uint)rawFile.Length, hwVersion, ref ver, ref res);
                }
                else if (hwVersion == 0x02)
                {
                    rev = getScalerFileFWVersion(rawFile, (uint)Math.Min(rawFile.Length, 1024 * 62), hwVersion, ref ver, ref res);
                }
                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            version = ver;
            return rev;
        }

        /// <summary>
        /// TargetID and TargetFlashInfo go in by ref, so the native call can fill them for the
        /// later flash steps; EDID export is always passed as false. The result is 0 if the call
        /// throws.
        /// </summary>
        public int Enable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection, byte setting)
        {
            int rev = 0;
            try
            {
                rev = enableISP(ref hWnd, index, ref TargetID, ref TargetFlashInfo, isBackup, ref backupSelection, false, setting);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            LogHelper.Log("EnableISP:" + rev.ToString());
            return rev;
        }
        /// <summary>
        /// Passes 1 as Enable, along with the shared flash info and MCU id from Enable_ISP; a
        /// caught exception leaves rev at 0, and 0 is logged and returned.
        /// </summary>
        public int StartEEPROM_WP(IntPtr hWnd, byte[] dataBuffer, int index)
        {
            int rev = 0;
            try
            {
                rev = eeprom_WP(ref hWnd, index, 1, ref TargetFlashInfo, dataBuffer, ref TargetID);
            }
            catch
            {
            }
            LogHelper.Log("EEPROM WP:" + rev.ToString());
            return rev;
        }    
        /// <summary>
        /// Always erases with the dual firmware header flag set; hWnd is taken but not passed to
        /// the native call.
        /// </summary>
        public int StartScalerErase(IntPtr hWnd, int index)
        {
            int rev = 0;
            try
            {
                rev = scalerErase(index, ref TargetID, ref TargetFlashInfo, true);
            }
            catch
            {
            }
            LogHelper.Log("Scaler erase:" + rev.ToString());
            return rev;
        }
        /// <summary>
        /// Sends the whole buffer, with its length as the size, the dual header flag on and image
        /// loading off; a null buffer throws inside the try and gives 0.
        /// </summary>
        public int StartScalerProgram(IntPtr hWnd, byte[] dataBuffer, int index)
        {
            int rev = 0;
            try
            {
                uint fileSize = (uint)dataBuffer.Length;
                rev = scalerProgram(ref hWnd, index, ref TargetID, ref TargetFlashInfo, dataBuffer, true, false, fileSize);
            }
            catch 
            {
                Console.WriteLine("scalerProgram catch");
            }
            LogHelper.Log("Scaler program:" + rev.ToString());
            return rev;
        }     
        /// <summary>
        /// Ends ISP mode; the native code applies delayTime in ms before it resets the MCU, and 0
        /// is returned if the call throws.
        /// </summary>
        public int Disable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection, uint delayTime)
        {
            int rev = 0;
            try
            {
                rev = disableISP(ref hWnd, index, isBackup, ref backupSelection, delayTime);
            }
            catch
            {
            }
            LogHelper.Log("Disable ISP:" + rev.ToString());
            return rev;
        }

        /// <summary>
        /// Returns the Page field of the shared flash info, which stays 0 until a native call fills
        /// the struct.
        /// </summary>
        public double GetFileSize()
        {
            return TargetFlashInfo.Page;
        }

        /// <summary>
        /// Firmware bytes from the last OpenFW; it is cleared before each read, so a failed read
        /// leaves it null and not holding an older file.
        /// </summary>
        private byte[] fwFile;
        /// <summary>
        /// Returns (IntPtr)1 when the file is read and IntPtr.Zero when reading throws; the outcome
        /// is logged either way.
        /// </summary>
        public IntPtr OpenFW(string fileName, Byte modelIndex)
        {
            IntPtr rev = IntPtr.Zero;
            try
            {
                fwFile = null;
                filePath = fileName;
                fwFile = File.ReadAllBytes(fileName);
                if (fwFile != null)
                {
                    rev = (IntPtr)1;
                }                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                LogHelper.Log("Open FW file:" + ex.Message);
            }
            LogHelper.Log("Open FW file:" + rev.ToString());
            return rev;
        }

        /// <summary>
        /// Hands the whole buffer and its length to the native check and returns its code, or 0 if
        /// the call throws.
        /// </summary>
        public int CheckAIData(Byte[] buffer)
        {
            int rev = 0;
            try
            {
                uint size = (uint)buffer.Length;
                rev = checkAIData(buffer, size);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return rev;
        }

        /// <summary>
        /// Needs OpenFW to have loaded fwFile. It scans for a fixed marker followed by 'A','R','T'
        /// and then the model index byte, and returns 1 at the first match. The bound i + 8 &lt;
        /// Length keeps all nine compared bytes in range, so a 9-byte file is tested only at offset
        /// 0.
        /// </summary>
        public int CheckFileCorrect(IntPtr dataBuffer, Byte modelIndex, string panelName)
        {
            byte rev = 0;
            try
            {
                for (int i = 0; i + 8 < fwFile.Length; i++)
                {
                    if (fwFile[i] == 0x55 && fwFile[i + 1] == 0xAA && fwFile[i + 2] == 0x66 && fwFile[i + 3] == 0x99 && fwFile[i + 4] == 0x55 && fwFile[i + 5] == 'A' && fwFile[i + 6] == 'R' && fwFile[i + 7] == 'T' && fwFile[i + 8] == modelIndex)
                    {
                        rev = 1;
                        break;                 
                    }
                }
            }
            catch (AccessViolationException ex)
            {
                Console.WriteLine(ex.Message);
            }


            return rev;
        }

        /// <summary>
        /// Looks for a fixed marker followed by 'PANEL'; the byte after it gives the name length,
        /// and the name follows. For example, a length byte of 5 reads bytes i+10 to i+14 as ASCII.
        /// Only the first marker is used, and without one filePanelName keeps its initial value.
        /// </summary>
        public int CheckFilePanelName(string panelName)
        {
            string filePanelName = string.Empty;
            asciiByteArray.Clear();
            for (int i = 0; i + 9 < fwFile.Length; i++)
            {
                if (fwFile[i] == 0x55 && fwFile[i + 1] == 0xAA && fwFile[i + 2] == 0x66 && fwFile[i + 3] == 0x99 && fwFile[i + 4] == 'P' && fwFile[i + 5] == 'A' && fwFile[i + 6] == 'N' && fwFile[i + 7] == 'E' && fwFile[i + 8] == 'L')
                {
                    for (int j = 0; j < fwFile[i + 9]; j++)
                    {
                        asciiByteArray.Add(fwFile[i + 10 + j]);
                    }
                    filePanelName = asciiEncoding.GetString(asciiByteArray.ToArray());
                    break;
                }
            }

            // The comparison is ordinal and case-sensitive, and the result is 1 or 0.
            if (filePanelName.Equals(panelName))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the buffer itself, so changes a caller makes show up in later checks.
        /// </summary>
        public byte[] GetFWFile()
        {
            return fwFile;
        }

        /// <summary>
        /// Returns the native value only when the call reports success; a zero result or an
        /// exception gives 0.
        /// </summary>
        public byte GetHWVersion(int index)
        {
            byte revBuf = 0;

            try
            {
                if (getHWVersion(index, ref revBuf) != 0)
                {
                    return revBuf;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }


            return 0;
        }


        /// <summary>
        /// use_Interface is set to 0 first, so it has a defined value when the native call throws;
        /// true only on a nonzero native return.
        /// </summary>
        public bool SetInterface(int index, Byte target, out Byte use_Interface)
        {
            use_Interface = 0;
            try
            {
                if (setInterface(index, ref use_Interface, target) != 0)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Each handle is reset only if its own FreeLibrary succeeds, but the result reflects only
        /// the second library freed.
        /// </summary>
        private bool ReleaseDll()
        {
            try
            {
                if (FreeLibrary(hModule))
                {
                    hModule = 0;
                }
                bool released = FreeLibrary(hModuleI2C);
                if (released)
                {
                    hModuleI2C = 0;
                }
                Console.WriteLine("Release Dll Done");
                return released;
            }
            catch
            {
                return false;
            }
        }

    }
}
