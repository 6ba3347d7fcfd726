/*
 * Lets only one copy run by taking a named mutex, then fills the static AppSetting fields that
 * MainWindow and AdminHelper read later. A second copy posts message 4752 to the window titled
 * OSDAppSelector and exits before any language or window setup.
 */
using System;
using System.Windows;
using GamingOSDPermissionSelector.Helper;

namespace GamingOSDPermissionSelector
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static System.Threading.Mutex mutex = null;

        protected override void OnStartup(StartupEventArgs e)
        {
            var name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            bool result = true; //如果是第一个打开程序的实例，这个值为true
            mutex = new System.Threading.Mutex(true, name, out result); //无论这个应用程序是否已经有一个实例，mutex都会被创建
            if (!result) //如果已经存在一个这个程序的实例
            {
                // The title must equal MainWindow's Title, and 4752 must equal the message its
                // WndProc reacts to; otherwise the first copy is never brought forward.
                var handle = Win32Api.FindWindow(null, "OSDAppSelector");
                Win32Api.PostMessage(handle, 4752, 0, 0);
                Shutdown();
                return;
            }     
            
            if(e.Args != null && e.Args.Length > 0)
                if (e.Args[0].Equals("-autostart"))
                    AppSetting.IsAutoRunning = true;

            if (RegistryUnit.CheckSelectorGUID())
            {
                AppSetting.PermissionSelected = true;
                AppSetting.SelectedType = RegistryUnit.CheckSelectedPermission();
            }

            MutilLanguage.LanguageProvider.Init();
            base.OnStartup(e);
        }
    }

    internal class AppSetting
    {
        public static bool PermissionSelected;
        public static RegistryUnit.PermissionType SelectedType; 
        public static bool IsAutoRunning;
    }
}
