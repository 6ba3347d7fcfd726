/*
 * Loads a native ISP library at run time and binds its exports to delegates. Each export is
 * exposed as a method that returns the library's status code, logs it, and turns exceptions into
 * 0. The delegates stay null until Init binds them. The flash description TargetFlashInfo and the
 * chip id TargetID are passed by reference to the enable, protect, erase and program calls, so
 * whatever the library writes into them carries into the next step. OpenFW sets the size that
 * StartScalerProgram sends. EDID buffers are allocated here, remembered with their sizes, and
 * freed by Release.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace FWUpdaterDll.Device
{
    /// <summary>
    /// Nuvoton scaler behind the DDC2Bi ISP DLL (MSIISPDll): the calls of Nuvoton_NT68500, with the
    /// firmware file opened by the DLL, the EDID files read here and the EDID backup and update of the DLL.
    /// </summary>
    internal class Nuvoton
    {
        /// <summary>
        /// Each delegate's parameter list must match its export exactly, or the call corrupts the
        /// stack.
        /// </summary>
        private delegate int _DisableISP(ref IntPtr hWnd, int index, bool BackUpEDID, ref byte BackupSelection, uint Delay);
        private delegate int _EDIDBackup(ref IntPtr hWnd, int index, ref byte BackupSelection, byte Setting);
        private delegate int _EDIDUpdate(ref IntPtr hWnd, int index, int port, IntPtr dataPtr, uint size, byte Setting);
        private delegate int _EEPROM_WP(ref IntPtr hWnd, int index, int Enable, ref Flash_Def FlashInfo, IntPtr dataPtr, ref ushort McuId);
        private delegate int _EnableISP(ref IntPtr hWnd, int index, ref ushort McuId, ref Flash_Def FlashInfo, bool BackUpEDID, ref byte BackupSelection, bool ExportEDID, byte Setting);
        private delegate int _GetICNumber(out int num);
        private delegate IntPtr _OpenFWFile(string path, byte modelIndex, ref uint size);
        private delegate int _ScalerErase(int index, ref ushort McuId, ref Flash_Def FlashInfo, bool DualFwEnable);
        private delegate int _ScalerProgram(ref IntPtr hWnd, int index, ref ushort McuId, ref Flash_Def FlashInfo, IntPtr dataPtr, bool DualFwEnable, bool LoadImage, uint size);

        /// <summary>
        /// Field order and sizes must match the native struct, because it is marshalled by
        /// reference; Name is a fixed block of 46 bytes.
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

        /// <summary>
        /// Holds the LoadLibrary result; 0 means nothing is loaded.
        /// </summary>
        private int hModule;
        private _GetICNumber getICNumber;
        private _EnableISP enableISP;
        private _DisableISP disableISP;
        private _EEPROM_WP eeprom_WP;
        private _ScalerErase scalerErase;
        private _ScalerProgram scalerProgram;
        private _EDIDBackup edidBackup;
        private _EDIDUpdate edidUpdate;
        private _OpenFWFile openFWFile;
        private Flash_Def TargetFlashInfo;
        private ushort TargetID;
        /// <summary>
        /// Set by OpenFW and read by StartScalerProgram and GetFileSize.
        /// </summary>
        private int CurFileSize;
        /// <summary>
        /// Maps each buffer from OpenEDID to its byte count. StartEDIDUpdate only accepts pointers
        /// listed here.
        /// </summary>
        private Dictionary<IntPtr, int> edidFiles = new Dictionary<IntPtr, int>();

        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        static extern int LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpLibFileName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        static extern IntPtr GetProcAddress(int hModule, [MarshalAs(UnmanagedType.LPStr)] string lpProcName);
        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        static extern bool FreeLibrary(int hModule);

        public bool Init()
        {
            try
            {
                // The library is loaded only once; calling Init again reuses the module and binds
                // the exports again.
                if (hModule == 0)
                    hModule = LoadLibrary("MSIISPDll.dll");
                if (hModule == 0)
                    return false;

                // If an export is missing, Bind throws and the catch returns false; delegates
                // bound before it stay bound.
                getICNumber = Bind<_GetICNumber>(hModule, "_GetICNumber");
                enableISP = Bind<_EnableISP>(hModule, "_EnableISP");
                disableISP = Bind<_DisableISP>(hModule, "_DisableISP");
                eeprom_WP = Bind<_EEPROM_WP>(hModule, "_EEPROM_WP");
                scalerErase = Bind<_ScalerErase>(hModule, "_ScalerErase");
                scalerProgram = Bind<_ScalerProgram>(hModule, "_ScalerProgram");
                edidBackup = Bind<_EDIDBackup>(hModule, "_EDIDBackup");
                edidUpdate = Bind<_EDIDUpdate>(hModule, "_EDIDUpdate");
                openFWFile = Bind<_OpenFWFile>(hModule, "OpenFWFile");
                Console.WriteLine("Initial Dll Done");
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static T Bind<T>(int module, string name) where T : class
        {
            IntPtr function = GetProcAddress(module, name);
            // GetProcAddress returns zero for an unknown name; throwing makes Init fail instead of
            // leaving a null delegate.
            if (function == IntPtr.Zero)
                throw new EntryPointNotFoundException(name);
            return Marshal.GetDelegateForFunctionPointer(function, typeof(T)) as T;
        }

        public bool Release()
        {
            try
            {
                // Works on a copy of the keys because FreeFile removes entries, and removing from
                // the live dictionary while enumerating it would throw.
                foreach (IntPtr edid in new List<IntPtr>(edidFiles.Keys))
                {
                    IntPtr file = edid;
                    FreeFile(ref file);
                }
                edidFiles.Clear();

                // Frees the buffers first, then unloads the library. Afterwards the delegates
                // point into the unloaded module, so Init must run again before any further call.
                bool ret = FreeLibrary(hModule);
                hModule = 0;
                Console.WriteLine("Release Dll Done");
                return ret;
            }
            catch
            {
                return false;
            }
        }

        public int GetDeviceNumber()
        {
            int num = 0;
            // The export's status code is dropped; num stays 0 unless the library writes it.
            getICNumber(out num);
            return num;
        }

        public int GetFileSize()
        {
            return CurFileSize;
        }

        public int Enable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection, byte setting)
        {
            int ret = 0;
            try
            {
                // ExportEDID is always false here. TargetID and TargetFlashInfo go by reference,
                // so what the library writes into them reaches the later calls.
                ret = this.enableISP(ref hWnd, index, ref TargetID, ref TargetFlashInfo, isBackup, ref backupSelection, false, setting);
            }
            catch
            {
            }
            LogHelper.Log("EnableISP:" + ret);
            return ret;
        }

        public int StartEEPROM_WP(IntPtr hWnd, IntPtr dataBuffer, int index)
        {
            int ret = 0;
            try
            {
                // Enable is always 1 here; the same flash info and chip id come from Enable_ISP.
                ret = this.eeprom_WP(ref hWnd, index, 1, ref TargetFlashInfo, dataBuffer, ref TargetID);
            }
            catch
            {
            }
            LogHelper.Log("EEPROM WP:" + ret);
            return ret;
        }

        public int StartScalerErase(IntPtr hWnd, int index)
        {
            int ret = 0;
            try
            {
                // hWnd is not passed on to the erase export, and DualFwEnable is always false.
                ret = this.scalerErase(index, ref TargetID, ref TargetFlashInfo, false);
            }
            catch
            {
            }
            LogHelper.Log("Scaler erase:" + ret);
            return ret;
        }

        public int StartScalerProgram(IntPtr hWnd, IntPtr dataBuffer, int index)
        {
            int ret = 0;
            try
            {
                // Sends the size from the last OpenFW, or 0 if OpenFW has not run. DualFwEnable
                // and LoadImage are always false.
                ret = this.scalerProgram(ref hWnd, index, ref TargetID, ref TargetFlashInfo, dataBuffer, false, false, (uint)CurFileSize);
            }
            catch
            {
            }
            LogHelper.Log("Scaler program:" + ret);
            return ret;
        }

        public int Disable_ISP(IntPtr hWnd, int index, bool isBackup, byte backupSelection, uint delayTime)
        {
            int ret = 0;
            try
            {
                ret = this.disableISP(ref hWnd, index, isBackup, ref backupSelection, delayTime);
            }
            catch
            {
            }
            LogHelper.Log("Disable ISP:" + ret);
            return ret;
        }

        /// <summary>
        /// 讀入 modelIndex 機種的 Firmware 檔案；傳回資料指標，失敗或機種不符傳回 IntPtr.Zero
        /// </summary>
        public IntPtr OpenFW(string fileName, byte modelIndex)
        {
            IntPtr fwFile = IntPtr.Zero;
            uint size = 0;
            try
            {
                // The returned buffer is not put in edidFiles, so Release does not free it.
                fwFile = this.openFWFile(fileName, modelIndex, ref size);
            }
            catch (Exception e)
            {
                LogHelper.Log("Open FW file:" + e.Message);
            }
            // Assigned even when the open failed, in which case size is still 0 and CurFileSize
            // resets to 0.
            CurFileSize = (int)size;
            LogHelper.Log("Open FW file:" + fwFile.ToString());
            return fwFile;
        }

        /// <summary>
        /// 讀入一個 port 的 EDID 檔案；傳回資料指標，失敗傳回 IntPtr.Zero
        /// </summary>
        public IntPtr OpenEDID(string fileName, BackupFuncType type)
        {
            IntPtr edid = ReadFile(fileName, out int size);
            // Only successful reads are recorded; opening the same file twice gives two separate
            // buffers.
            if (edid != IntPtr.Zero)
                edidFiles[edid] = size;
            LogHelper.Log("Open EDID file " + type + ":" + edid.ToString());
            return edid;
        }

        public int StartEDIDBackup(ref IntPtr hWnd, int index, byte backupSelection, byte setting)
        {
            int ret = 0;
            try
            {
                ret = this.edidBackup(ref hWnd, index, ref backupSelection, setting);
            }
            catch
            {
            }
            LogHelper.Log("EDID backup:" + ret);
            return ret;
        }

        public int StartEDIDUpdate(ref IntPtr hWnd, int index, int type, IntPtr dataPtr, byte setting)
        {
            int ret = 0;
            try
            {
                // A pointer not from OpenEDID, or one already freed, skips the call and logs 0.
                if (edidFiles.TryGetValue(dataPtr, out int size))
                    ret = this.edidUpdate(ref hWnd, index, type, dataPtr, (uint)size, setting);
            }
            catch
            {
            }
            LogHelper.Log("EDID update:" + ret);
            return ret;
        }

        private static IntPtr ReadFile(string fileName, out int size)
        {
            size = 0;
            try
            {
                byte[] data = File.ReadAllBytes(fileName);
                // The bytes are copied into unmanaged memory so the library can read them;
                // FreeFile is the only place that frees it.
                IntPtr buffer = Marshal.AllocHGlobal(data.Length);
                Marshal.Copy(data, 0, buffer, data.Length);
                size = data.Length;
                return buffer;
            }
            catch (Exception e)
            {
                LogHelper.Log("Open file:" + e.Message);
                return IntPtr.Zero;
            }
        }

        private void FreeFile(ref IntPtr file)
        {
            // A zero pointer is ignored. Zeroing the caller's variable means a second call with
            // that same variable does nothing.
            if (file != IntPtr.Zero)
            {
                edidFiles.Remove(file);
                Marshal.FreeHGlobal(file);
                file = IntPtr.Zero;
            }
        }
    }
}
