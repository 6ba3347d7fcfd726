/*
 * Starts the popup handler only when the process runs as administrator and no other copy is
 * running. A named mutex (the assembly name) provides the single-instance guard, and the mutex is
 * kept in a static field for the life of the process. When exactly two command-line arguments are
 * given, they are parsed as the device id and popup type shown at startup. On every early exit,
 * Shutdown is called and isRunning is set to false.
 */
using System;
using System.Linq;
using System.Windows;

namespace OSDPopupHandler
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Cleared on every early exit from OnStartup, so other code can tell the app is shutting
        /// down.
        /// </summary>
        public static bool isRunning = true;
        public static System.Threading.Mutex mutex;
        protected override void OnStartup(StartupEventArgs e)
        {

            if (!Helper.AdminHelper.IsAdmin())
            {
                Shutdown();
                isRunning = false;
                return;
            }
            bool createdNew = true;
            string exeName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

            // Exactly two arguments are needed: the first is the popup id and the second is the
            // popup type.
            if (e.Args != null && e.Args.Count() == 2)
            {
                OnStartPopupStatus.Count = Convert.ToInt32(e.Args[0]);
                OnStartPopupStatus.Type = Convert.ToInt32(e.Args[1]);
            }

            try
            {
                // Passing true requests initial ownership; createdNew is false when a mutex with
                // this name already exists.
                mutex = new System.Threading.Mutex(true, exeName, out createdNew);

            }
            catch (Exception)
            {

                FreeMutex();
                Shutdown();
                isRunning = false;
                return;
            }

            // Another instance already owns the name, so this copy releases its handle and exits.
            if (!createdNew)
            {
                FreeMutex();
                Shutdown();
                isRunning = false;
                return;
            }
            // Language setup runs only after the admin and single-instance checks pass.
            MutilLanguage.LanguageProvider.Init();
            base.OnStartup(e);
        }
        private void RestartAdmin()
        {
            FreeMutex();
            Helper.AdminHelper.RestartElevated();
            Shutdown();
        }
        private void FreeMutex()
        {
            try
            {
                if (mutex != null)
                {
                    mutex.Close();
                    mutex.Dispose();
                }

            }
            catch { }
        }
    }
}
