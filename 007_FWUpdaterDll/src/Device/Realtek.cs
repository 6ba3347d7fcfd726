/*
 * Loads three native libraries with LoadLibrary and GetProcAddress, binds their exports to
 * delegate fields, and uses them to read the hardware version and the version and model index
 * stored in a scaler firmware file. The file queries pick how many file bytes to pass based on the
 * hardware version read from the device. It also holds fixed paths under one tool folder and can
 * run the tool executable hidden with firmware arguments, waiting for it to exit. The delegate
 * fields stay null until Init succeeds, so every other native call depends on Init having run
 * first; Release frees the modules again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace FWUpdaterDll.Device
{
    class Realtek
    {
        /// <summary>
        /// These delegate signatures must match the native exports; GetDelegateForFunctionPointer
        /// uses the Winapi calling convention by default.
        /// </summary>
        private delegate int _Initial(int index);

        private delegate int _GetHWVersion(int index, ref Byte HWVersion);

        private delegate int _GetScalerFileFWVersion(byte[] DataFileBuffer, UInt32 DataFileBufferSize, byte HW_version,
            byte[] Version, byte[] Reversion);

        private delegate int _GetScalerFileModelIndex(byte[] DataFileBuffer, UInt32 DataFileBufferSize, byte HW_version,
               byte[] Version, UInt64[] SearchCount);

        /// <summary>
        /// Module handles are stored as int, with 0 meaning not loaded; InitDll checks these to
        /// avoid reloading a module on a later pass.
        /// </summary>
        private int hModule = 0;
        private int hModuleI2C = 0;

        private _Initial initial;
        private _GetScalerFileFWVersion getScalerFileFWVersion;
        private _GetScalerFileModelIndex getScalerFileModelIndex;
        private _GetHWVersion getHWVersion;

        private string toolPath = @"C:\Program Files\GamingIntelligence\CpIspTool\WinISPTool.exe";
        private string toolFolderPath = @"C:\Program Files\GamingIntelligence\CpIspTool";
        private string progressPath = @"C:\Program Files\GamingIntelligence\CpIspTool\IspProg.txt";
        private string resultPath = @"C:\Program Files\GamingIntelligence\CpIspTool\IspResult.txt";
        private string devInfoPath = @"C:\Program Files\GamingIntelligence\CpIspTool\IspMonitorDevice.txt";

        /// <summary>
        /// Shared by every export lookup in InitDll, and the final value is checked after its retry
        /// loop.
        /// </summary>
        private IntPtr procAddress = IntPtr.Zero;

        //inner mystic
        private delegate int _InitialMystic(int index);
        private delegate int _InitialMCU(int index);
        private _InitialMystic initialMystic = null;
        private int hModuleMCU = 0;
        private _InitialMCU initMCU = null;

        private _GetID getID = null;
        private delegate int _GetID(int index, out int id);

        /// <summary>
        /// The module handle is returned as an int, matching the handle fields.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern int LoadLibrary([MarshalAs(UnmanagedType.LPStr)]string lpLibFileName);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(int hModule, [MarshalAs(UnmanagedType.LPStr)]string lpProcName);

        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(int hModule);

        public bool Init()
        {
            // The DLLs are loaded only when the tool executable exists.
            if (checkToolExist())
            {
                if (InitDll() == true)
                {
                    return true;
                }

            }

            return false;
        }
        public bool InitMysticDll(int index)
        {
            // Native result 1 means success; initialMystic is null until InitDll binds it.
            if (initialMystic(index) == 1)
                return true;
            return false;
        }
        public bool Release()
        {
            return ReleaseDll();
        }

        public string GetMCUID(int index)
        {
            int id = 0;
            // The native return value is ignored. "X2" gives uppercase hex with at least two
            // digits, so 10 becomes "0A" and 300 becomes "12C".
            getID(index, out id);
            string idstring = id.ToString("X2");
            return idstring;
        }
        private bool InitDll()
        {
            try
            {
                // Up to three passes, each load preceded by a one-second sleep. A failed load or
                // missing export returns false at once, so only an exception moves on to the next
                // pass.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        if (hModuleI2C == 0)
                        {
                            System.Threading.Thread.Sleep(1000);
                            // Loaded by bare name, so the Windows DLL search order decides which
                            // file is used.
                            hModuleI2C = LoadLibrary("PELRAVELMysticDll");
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
                    catch
                    {
                    }
                    try
                    {
                        if (hModuleMCU == 0)
                        {
                            System.Threading.Thread.Sleep(1000);
                            // Loaded by full path built from the application base directory.
                            hModuleMCU = LoadLibrary(AppDomain.CurrentDomain.BaseDirectory + "\\PELRAVELLedDll.dll");
                        }
                        if (hModuleMCU == 0)
                        {
                            return false;
                        }

                        // These exports are rebound on every pass, even when the module was
                        // already loaded.
                        procAddress = GetProcAddress(hModuleMCU, "_Initial");
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }
                        initMCU = (_InitialMCU)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_InitialMCU));
                        procAddress = GetProcAddress(hModuleMCU, "_GetID");
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }
                        getID = (_GetID)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetID));
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        if (hModule == 0)
                        {
                            System.Threading.Thread.Sleep(1000);
                            hModule = LoadLibrary("MSIISPDll.dll");
                        }
                        if (hModule == 0)
                        {
                            return false;
                        }

                        procAddress = GetProcAddress(hModule, "_Initial");
                        // A missing export makes GetDelegateForFunctionPointer throw before the
                        // zero check runs; the catch below then moves on to the next pass.
                        initial = (_Initial)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_Initial));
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

                        procAddress = GetProcAddress(hModule, "_GetScalerFileModelIndex");
                        getScalerFileModelIndex = (_GetScalerFileModelIndex)Marshal.GetDelegateForFunctionPointer(procAddress, typeof(_GetScalerFileModelIndex));
                        if (procAddress == IntPtr.Zero)
                        {
                            return false;
                        }
                        Console.WriteLine("Initial Dll Done");
                        // Success is reported only after all three modules have been loaded and
                        // their exports bound.
                        return true;

                    }
                    catch (Exception)
                    {
                    }
                }
                // Reached only when all three passes ended in exceptions.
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
        private bool ReleaseDll()
        {
            try
            {
                // Each handle is reset to 0 only when its FreeLibrary succeeds, but the return
                // value reflects only the second module.
                if (FreeLibrary(hModule))
                {
                    hModule = 0;
                }
                bool released = FreeLibrary(hModuleI2C);
                if (released)
                {
                    hModuleI2C = 0;
                }
                if (FreeLibrary(hModuleMCU))
                {
                    hModuleMCU = 0;
                }
                Console.WriteLine("Release Dll Done");
                return released;
            }
            catch
            {
                return false;
            }
        }

        public int GetScalerFWFileVersion(string path, int index, out int version)
        {
            int result = 0;

            byte[] fileStartMark = new byte[3];

            byte[] revision = new byte[1];

            // Read outside the try block, so file I/O exceptions reach the caller.
            byte[] buffer = File.ReadAllBytes(path);
            
            // Hardware version 0 or 1 passes the whole file and 2 passes at most 0xF800 (63488)
            // bytes; any other value skips the call and leaves result at 0.
            Byte hwVersion = GetHWVersion(index);
            
            try
            {
                if (hwVersion == 0 || hwVersion == 1)
                {
                    result = getScalerFileFWVersion(buffer, (uint)buffer.Length, hwVersion, fileStartMark, revision);

                }
                else if (hwVersion == 2)
                {
                    result = getScalerFileFWVersion(buffer, (uint)Math.Min(buffer.Length, 0xF800), hwVersion, fileStartMark, revision);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            // The first returned byte is an ASCII digit, so '3' (51) gives version 3; if the call
            // is skipped, the byte stays 0 and the version is -48.
            version = fileStartMark[0] - 48;
            return result;

        }

        public Byte GetHWVersion(int index)
        {
            Byte HW_version = 0;
            try
            {
                // A nonzero native return means success; a failure or exception yields 0, which
                // callers then treat as hardware version 0.
                if (getHWVersion(index, ref HW_version) != 0)
                {
                    return HW_version;
                }
            }
            catch
            {
            }
            return 0;
        }

        public bool CheckFileCorrect(string path, byte modelIndex, int index)
        {
            int result = 0;
            byte[] model = new byte[1];
            byte[] buffer = File.ReadAllBytes(path);
            try
            {
                Byte hwVersion = GetHWVersion(index);
                if (hwVersion == 1 || hwVersion == 0)
                {
                    // Null is passed for the SearchCount buffer.
                    result = this.getScalerFileModelIndex(buffer, (uint)buffer.Length, hwVersion, model, null);
                }
                else if (hwVersion == 2)
                {

                    result = this.getScalerFileModelIndex(buffer, (uint)Math.Min(buffer.Length, 0xF800), hwVersion, model, null);
                }
                // True only when the native call returns 1 and the model byte it writes equals
                // modelIndex; only AccessViolationException is caught here.
                if (result == 1)
                {
                    byte fileModelIndex = model[0];
                    if (modelIndex == fileModelIndex)
                    {
                        return true;
                    }
                }
            }
            catch (AccessViolationException ex)
            {
                Console.WriteLine(ex.Message);
            }

            return false;
        }

        public string GetFoldPath()
        {
            return toolFolderPath;
        }
        public string GetProgramProgressFilePath()
        {
            return progressPath;
        }
        public string GetToolPath()
        {
            return toolPath;
        }
        public string GetResultPath()
        {
            return resultPath;
        }
        public string GetDevInfoPath()
        {
            return devInfoPath;
        }
        public void LaunchWithArg(string filepath)
        {
            try
            {
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = toolPath;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    // For a filepath of C:\fw\a.bin this yields: --ispdiff --fw "C:\fw\a.bin"
                    // --newboot --comm 23.
                    p.StartInfo.Arguments = "--ispdiff --fw " + "" + "\"" + filepath + "\"" + " --newboot" + " --comm 23";
                    p.Start();
                    // Blocks until the tool exits; any exception, such as a missing executable, is
                    // swallowed, so the caller gets no result from this method.
                    p.WaitForExit();
                }
            }
            catch (Exception)
            {

            }
        }
        bool checkToolExist()
        {
            try
            {
                // File.Exists returns false instead of throwing for invalid paths or denied
                // access.
                if (System.IO.File.Exists(toolPath))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
