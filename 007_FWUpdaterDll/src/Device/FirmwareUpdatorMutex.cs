/*
 * Uses a machine-wide named mutex as a busy flag. Acquire blocks until this process is the one
 * that created the mutex, and Release gives it back and closes it.
 */
using System.Threading;

namespace FWUpdaterDll.Device
{
    /// <summary>
    /// Keeps two programs from talking to the scaler at the same time during an update.
    /// </summary>
    class FirmwareUpdatorMutex
    {
        public static Mutex mutex;
        private const string mutexName = "PELRAVELFirmwareUpdatorRunningFlag";

        public static void Acquire()
        {
            while (true)
            {
                try
                {
                    bool createdNew;
                    // The "Global\\" prefix makes the name visible across all sessions.
                    // initiallyOwned only takes effect when the mutex is newly created.
                    mutex = new Mutex(true, "Global\\" + mutexName, out createdNew);

                    if (createdNew)
                    {
                        break;
                    }
                    else
                    {
                        // Another holder exists, so the handle is closed and the loop retries
                        // every 500 ms with no time limit. Exceptions take the same retry path.
                        mutex.Dispose();
                    }
                }
                catch
                {
                }
                Thread.Sleep(500);
            }
        }

        public static void Release()
        {
            if (mutex != null)
            {
                try
                {
                    // ReleaseMutex succeeds only on the thread that owns the mutex; any exception
                    // is swallowed.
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
