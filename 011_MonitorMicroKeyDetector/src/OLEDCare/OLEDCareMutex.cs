/*
 * Serializes OLED care command handling across processes with one named mutex in the Global
 * namespace. Acquire blocks until this process is the mutex's creator and owner, and each Acquire
 * must be followed by Release.
 */
using System.Threading;

namespace MonitorMicroKeyDetector.OLEDCare
{
    class OLEDCareMutex
    {
        public static Mutex mutex;
        private const string mutexName = "PELRAVELMonitorMacroKeyDetectorRunningFlag";

        public static void Acquire()
        {
            while (true)
            {
                try
                {
                    bool createdNew;
                    // createdNew is true only when no other handle to the name is open. Otherwise
                    // the handle is closed and creation is retried every 500 ms, including after
                    // exceptions.
                    mutex = new Mutex(true, "Global\\" + mutexName, out createdNew);

                    if (createdNew)
                    {
                        break;
                    }
                    else
                    {
                        // 释放旧的 Mutex
                        mutex.Dispose();
                    }
                }
                catch
                {
                }
                System.Threading.Thread.Sleep(500);
            }
        }

        public static void Release()
        {
            if (mutex != null)
            {
                try
                {
                    mutex.ReleaseMutex();
                    mutex.Dispose();
                }
                catch
                {

                }
            }
        }
    }
}
