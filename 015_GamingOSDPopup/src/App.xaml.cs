/*
 * Allows one running popup: the first launch owns a named mutex and loads language strings, while
 * later launches signal the running popup and exit.
 */
using GamingOSDPopup.Helper;
using GamingOSDPopup.MutilLanguage;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace GamingOSDPopup
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        public static Mutex mutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            string mutexName = Assembly.GetExecutingAssembly().GetName().Name;
            bool createNew;

            mutex = new Mutex(true, mutexName, out createNew);

            if (!createNew)
            {
                // Finds the running popup by the title set in MainWindow.xaml and posts message
                // 4752, which that window's WndProc answers by bringing itself forward.
                Win32Api.PostMessage(Win32Api.FindWindow(null, "GamingIntelligence Popup"), 4752, 0, 0);
                Shutdown();
                return;
            }

            LanguageProvider.Init();

            base.OnStartup(e);
        }
    }
}
