/*
 * Shows a registration reminder window whose language, theme and size adapt to the machine, and
 * records registration state in the registry. The constructor picks resource dictionaries from the
 * UI culture and the BIOS product name, detects the OS version, builds the window, wires power,
 * display, load and close events, and reads the bar code from application properties. The string
 * field subkey is shared state: several methods set it to the product's registry path before use,
 * and readReg, setReg and checkReg read whatever it last held. Button handlers set StartActivate
 * in the registry, then open a registration page, minimise or end the process. Closing the window
 * itself is always cancelled.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Microsoft.Win32;
using System.Text;
using System.Windows.Input;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Management;


namespace BeldaRia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// WM_CLOSE and PBT_APMPOWERSTATUSCHANGE are also used by encodeDateString as plain offsets
        /// (16 and 10), so changing either value changes every encoded date sent with registration.
        /// </summary>
        public const int WM_CLOSE = 0x10;
        public const int GW_OWNER = 4;

        #region Message Processing

        /// <summary>
        /// Power broadcast message and the wParam event codes matched in MessageProc; of these,
        /// only the suspend code leads to any action.
        /// </summary>
        private const int WM_POWERBROADCAST = 0x0218;
        private const int PBT_APMPOWERSTATUSCHANGE = 0x000A;    // power status
        private const int PBT_APMSUSPEND = 0x0004;    // suspending
        private const int PBT_APMRESUMESUSPEND = 0x0007;    // resuming from suspend mode
        private const int PBT_POWERSETTINGCHANGE = 0x8013;    // power setting change event
        private const int PBT_APMRESUMEAUTOMATIC = 0x0012;    // resuming from suspend mode

        /// <summary>
        /// Static so the named mutex created by IsAlreadyRunning stays referenced for the life of
        /// the process; each read of IsAlreadyRunning replaces it.
        /// </summary>
        private static Mutex mutex;

        public bool haveSendBarcodetoServer = false;


        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "IsWindowVisible")]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        /// <summary>
        /// Callback shape for EnumThreadWindows: it is called once per window of the thread, and
        /// returning false stops the enumeration.
        /// </summary>
        public delegate bool CallBack(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "EnumThreadWindows")]
        public static extern bool EnumThreadWindows(int dwThreadId, CallBack lpfn, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern bool SendMessage(IntPtr hWnd, int msg, int hParam, int lParam);

        [DllImport("user32.Dll", EntryPoint = "GetWindow")]
        public static extern IntPtr GetWindow(IntPtr hWnd, int wCmd);


        /// <summary>
        /// Returns whether the system reports an internet connection; queryConnected wraps it and
        /// ignores the flags written to the out parameter.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(out int connectionDescription, int reservedValue);


        /// <summary>
        /// Lower-cased CurrentCulture name, stored by SetUIbyLCID.
        /// </summary>
        private string languageName = "";
        /// <summary>
        /// Filled in the constructor from the application property "barCode" when App.barCodeEmpty
        /// is false, otherwise left empty; createReg writes it as SerialNumber and
        /// regNowButton_Click puts it in the registration address.
        /// </summary>
        private string barCode = "";
        /// <summary>
        /// Registry path shared between methods: the constructor leaves it at the BIOS key, and
        /// readHiddenReg, createReg, SetRegistryForSCMFB and setHiddenReg overwrite it with the
        /// product key that readReg, setReg and checkReg then open.
        /// </summary>
        private string subkey = "";
        /// <summary>
        /// Set by CheckLogDefaultPath and written by log_record, so CheckLogDefaultPath must run
        /// first or log_record works with empty paths.
        /// </summary>
        private string default_log_path="";
        private string txtPath="";
        private string system_product_name = "";
        


        /// <summary>
        /// Set to true in the constructor only when the NT version is major 6, minor 1.
        /// </summary>
        private bool IsOSWindows7 = false;

        private AppBarInfo register_AppBarInfo;
        
        #region Timer for Minimal Windows

        System.Threading.Timer WorkTimer; //define a timer object
        System.Threading.Timer WorkTimer_forLog; //define a timer object

        #endregion



        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        /// 
        public MainWindow()
        {
            // The language dictionary is swapped only when the application already has at least
            // one merged dictionary at index 0 to replace.
            if (System.Windows.Application.Current.Resources.MergedDictionaries.Count > 0)
            {
                if (System.Windows.Application.Current.Resources.MergedDictionaries[0] != null)
                {
                    System.Windows.ResourceDictionary rs2 = new System.Windows.ResourceDictionary();

                    try
                    {
                        string lcid="";

                        // The UI culture name is lower-cased before matching, so "pt-BR" is
                        // compared as "pt-br".
                        lcid = System.Globalization.CultureInfo.CurrentUICulture.Name.ToLower();

                        // Traditional and simplified Chinese are matched on the full name, because
                        // the neutral "zh" prefix alone cannot tell them apart.
                        switch (lcid)
                        {
                            case "zh-hant":
                            case "zh-tw":
                            case "zh-hk":
                            case "zh-mo":
                            case "zh-cht":
                                {
                                    rs2.Source = new Uri("Languages/Resource_zh-TW.xaml", UriKind.Relative);
                                    break;
                                }
                            case "zh-hans":
                            case "zh-cn":
                            case "zh-chs":
                            case "zh-sg":
                                {
                                    rs2.Source = new Uri("Languages/Resource_zh-CN.xaml", UriKind.Relative);
                                    break;
                                }

                            default:
                                // Every other culture is matched on the text before the first
                                // hyphen, so "de-AT" and "de-CH" both load the German file and any
                                // language not listed falls back to the English file.
                                switch (lcid.Split('-')[0])
                                {
                                    case "ar":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_ar-SA.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "bg":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_bg-BG.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "cs":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_cs-CZ.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "da":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_da-DK.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "de":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_de-DE.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "el":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_el-GR.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "en":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_en-US.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "es":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_es-ES.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "et":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_et-EE.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "fi":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_fi-FI.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "fr":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_fr-FR.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "he":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_he-IL.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "hr":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_hr-HR.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "hu":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_hu-HU.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "it":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_it-IT.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "ja":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_ja-JP.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "ko":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_ko-KR.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "lt":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_lt-LT.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "lv":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_lv-LV.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "nb":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_nb-NO.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "nl":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_nl-NL.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "pl":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_pl-PL.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "pt":
                                        {
                                            // The region decides Portuguese: "pt-br" loads the
                                            // Brazilian file, any other region such as "pt-pt"
                                            // loads the Portugal file.
                                            if (lcid.Split('-')[1] == "br")
                                                rs2.Source = new Uri("Languages/Resource_pt-BR.xaml", UriKind.Relative);
                                            else
                                                rs2.Source = new Uri("Languages/Resource_pt-PT.xaml", UriKind.Relative);                                           
                                            break;
                                        }
                                    case "ro":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_ro-RO.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "ru":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_ru-RU.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "sk":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_sk-SK.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "sl":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_sl-SI.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "sr":
                                        {
                                            // Every Serbian culture, whatever its script or
                                            // region, loads the Latin-script file.
                                            rs2.Source = new Uri("Languages/Resource_sr-Latn-CS.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "sv":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_sv-SE.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "th":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_th-TH.xaml", UriKind.Relative);
                                
                                            break;
                                        }
                                    case "tr":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_tr-TR.xaml", UriKind.Relative);
                                            break;
                                        }
                                    case "uk":
                                        {
                                            rs2.Source = new Uri("Languages/Resource_uk-UA.xaml", UriKind.Relative);
                                            break;
                                        }
                                    default:
                                        {
                                            rs2.Source = new Uri("Languages/Resource_en-US.xaml", UriKind.Relative);
                                            break;
                                        }
                                }
                                break;
                        }
                        // Clear empties the old first dictionary but leaves it in the list; Insert
                        // puts the new one in front, so the emptied entry moves to index 1 and the
                        // list grows by one.
                        System.Windows.Application.Current.Resources.MergedDictionaries[0].Clear();
                        System.Windows.Application.Current.Resources.MergedDictionaries.Insert(0, rs2);
                    }
                    catch (System.Exception)
                    {
                    }

                }

            }
            // The BIOS key's SystemProductName value picks the theme dictionary below.
            Microsoft.Win32.RegistryKey baseRegistryKey = Registry.LocalMachine;
            subkey = System.IO.Path.Combine("HARDWARE", "DESCRIPTION", "System", "BIOS");
            baseRegistryKey = baseRegistryKey.OpenSubKey(subkey, true);

            if (null != baseRegistryKey.GetValue("SystemProductName"))
            {
                system_product_name = baseRegistryKey.GetValue("SystemProductName").ToString();

                if (System.Windows.Application.Current.Resources.MergedDictionaries.Count > 0)
                {
                    if (System.Windows.Application.Current.Resources.MergedDictionaries[0] != null)
                    {
                        System.Windows.ResourceDictionary rs2 = new System.Windows.ResourceDictionary();
                        try
                        {
                            // Only the lower-cased first character counts: a name starting with
                            // "g" or "v" loads the gaming theme, anything else the general one. An
                            // empty name makes Remove throw, and the empty catch leaves the theme
                            // as it was.
                            switch (system_product_name.ToLower().Remove(1))
                            {
                                case "g":
                                    {
                                        rs2.Source = new Uri("Resources/Resource_gaming.xaml", UriKind.Relative);
                                        break;
                                    }

                                case "v":
                                    {
                                        rs2.Source = new Uri("Resources/Resource_gaming.xaml", UriKind.Relative);
                                        break;
                                    }
                                default:
                                    {
                                        rs2.Source = new Uri("Resources/Resource_general.xaml", UriKind.Relative);
                                        break;
                                    }
                            }
                            // Index 2 is counted after the language insert above has shifted the
                            // list by one, so reordering these two steps changes which dictionary
                            // is replaced; a list too short for index 2 throws into the empty
                            // catch.
                            System.Windows.Application.Current.Resources.MergedDictionaries[2].Clear();
                            System.Windows.Application.Current.Resources.MergedDictionaries.Insert(2, rs2);
                        }
                        catch
                        {
                        }

                    }

                }

            }


            // The version checks only write names to the console; their one lasting effect is
            // IsOSWindows7.
            switch (System.Environment.OSVersion.Platform)
            {
                case PlatformID.Win32Windows:
                    {
                        switch (System.Environment.OSVersion.Version.Minor)
                        {
                            case 0:
                                {
                                    System.Console.WriteLine("Windows 95");
                                    break;
                                }
                            case 10:
                                {
                                    if (System.Environment.OSVersion.Version.Revision.ToString() == "2222A")
                                        System.Console.WriteLine("Windows 98 Second Edition");
                                    else
                                        System.Console.WriteLine("Windows 98");
                                    break;
                                }
                            case 90:
                                {
                                    System.Console.WriteLine("Windows Me");
                                    break;
                                }
                        }
                        break;
                    }
                case PlatformID.Win32NT:
                    {
                        switch (System.Environment.OSVersion.Version.Major)
                        {
                            case 3:
                                {
                                    System.Console.WriteLine("Windows NT 3.51");
                                    break;
                                }
                            case 4:
                                {
                                    System.Console.WriteLine("Windows NT 4.0");
                                    break;
                                }
                            case 5:
                                {
                                    if (System.Environment.OSVersion.Version.Minor == 0)
                                        System.Console.WriteLine("Windows 2000");
                                    else
                                        System.Console.WriteLine("Windows XP");
                                    break;
                                }
                            // Major 6 sets the flag only for minor 1; other 6.x minors write
                            // nothing.
                            case 6:
                                {
                                    if (System.Environment.OSVersion.Version.Minor == 1)
                                    {
                                        System.Console.WriteLine("Windows 7 or Windows 2008 R2");
                                        IsOSWindows7 = true;
                                    }
                                    break;
                                }
                        }
                        break;
                    }
            }
            // Named controls exist only after InitializeComponent, which is why SetUIbyLCID runs
            // after it. The resource dictionaries are swapped before it, so resources the XAML
            // resolves while loading come from the chosen files.
            InitializeComponent();

            // Together these end the process on an unhandled exception from a Forms thread or from
            // any thread of the domain.
            System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);


            // The message hook is added in SourceInitialized because the window handle first
            // exists at that point.
            SourceInitialized += new EventHandler(MainWindow_SourceInitialized);

            // This static system event fires on display and preference changes, and the window is
            // resized for each one.
            Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);

            this.Loaded += new System.Windows.RoutedEventHandler(MainWindow_Loaded);

            // The Closing handler cancels every close request.
            Closing += new System.ComponentModel.CancelEventHandler(MainWindow_Closing);

            // Sized once here, before the window is first shown.
            SizeChange();

            SetUIbyLCID();

            try
            {
                // A missing "barCode" property gives null, ToString throws, and the message box
                // shows the exception text; the message prefix names WMI whatever the cause.
                if (App.barCodeEmpty == false)
                {
                    barCode = System.Windows.Application.Current.Properties["barCode"].ToString();
                }

            }
            catch (System.Exception ex)
            {

                System.Windows.MessageBox.Show("An error occurred while querying for WMI data: " + ex.Message);
            }




        }

        /// <summary>
        /// Gets the HwndSource for this window's handle and registers MessageProc, so each Win32
        /// message to the window reaches MessageProc before WPF handles it.
        /// </summary>
        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            var hWnd = new System.Windows.Interop.WindowInteropHelper(this);
            var hWndSource = System.Windows.Interop.HwndSource.FromHwnd(hWnd.Handle);
            hWndSource.AddHook(MessageProc);
        }

        /// <summary>
        /// Uses CurrentCulture, the formatting culture, which can differ from the UI culture the
        /// constructor used to pick the language dictionary. Arabic and Hebrew switch to a second
        /// set of registration controls, whose names end in 1, laid out right to left; every other
        /// language shows the first set left to right. Within each pair, exactly one control is
        /// visible.
        /// </summary>
        private void SetUIbyLCID()
        {


            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            languageName = ci.Name.ToLower();
            string lcidName;

            // The code's own comment marks this LCID as Turkish; benefit item 4 is hidden for it.
            if (ci.LCID == 0x41F)//Turkish
            {
                this.regBenefit_Item4.Visibility = System.Windows.Visibility.Collapsed;
            }

            // The code's own comment marks both LCIDs as Serbian; both are mapped to the Latin tag
            // "sr-Latn-CS" for the language settings below.
            if (ci.LCID == 0x081a || ci.LCID == 0x241a) //Serbian
            {
                lcidName = "sr-Latn-CS";
            }
            else
            {
                // Any other culture uses its IETF tag, for example "en-US".
                lcidName = System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag;
            }

            // BSMIWarning is shown only for the exact tag "zh-tw", checked before the Chinese tags
            // are normalised, so "zh-hk" or "zh-hant" do not show it.
            switch (lcidName.ToLower())
            {
                case "zh-tw":
                    BSMIWarning.Visibility = System.Windows.Visibility.Visible;
                    break;
            }

            // Traditional Chinese tags are normalised to "zh-TW" and simplified ones to "zh-CN",
            // so each script gets one XmlLanguage below.
            switch (lcidName.ToLower())
            {
                case "zh-hant":
                case "zh-tw":
                case "zh-hk":
                case "zh-mo":
                case "zh-cht":
                    lcidName = "zh-TW";
                    break;
            }

            switch (lcidName.ToLower())
            {
                case "zh-hans":
                case "zh-cn":
                case "zh-chs":
                case "zh-sg":
                    lcidName = "zh-CN";
                    break;
            }

            string tmpName = lcidName.ToLower();
            // Arabic and Hebrew are matched by prefix on the lower-cased tag, so "ar-SA" and
            // "he-IL" both take the right-to-left branch.
            if (tmpName.StartsWith("ar") || tmpName.StartsWith("he"))
            {
                regDescribeTextBlock.Visibility = System.Windows.Visibility.Collapsed;
                regDescribeStackPanel.Visibility = System.Windows.Visibility.Collapsed;
                regSkipButton.Visibility = System.Windows.Visibility.Collapsed;
                regNowButton.Visibility = System.Windows.Visibility.Collapsed;

                regDescribeTextBlock1.Visibility = System.Windows.Visibility.Visible;
                regDescribeTextBlock1.Language = System.Windows.Markup.XmlLanguage.GetLanguage(lcidName);
                regDescribeTextBlock1.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                regDescribeStackPanel1.Visibility = System.Windows.Visibility.Visible;
                regNowButton1.Visibility = System.Windows.Visibility.Visible;
                regNowButton1.Language = System.Windows.Markup.XmlLanguage.GetLanguage(lcidName);
                regNowButton1.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                regSkipButton1.Visibility = System.Windows.Visibility.Visible;
                regSkipButton1.Language = System.Windows.Markup.XmlLanguage.GetLanguage(lcidName);
                regSkipButton1.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                regDescribeTextBlock1.Visibility = System.Windows.Visibility.Collapsed;
                regDescribeStackPanel1.Visibility = System.Windows.Visibility.Collapsed;
                regNowButton1.Visibility = System.Windows.Visibility.Collapsed;
                regSkipButton1.Visibility = System.Windows.Visibility.Collapsed;

                regDescribeTextBlock.Visibility = System.Windows.Visibility.Visible;
                regDescribeTextBlock.Language = System.Windows.Markup.XmlLanguage.GetLanguage(lcidName);
                regDescribeTextBlock.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                regDescribeStackPanel.Visibility = System.Windows.Visibility.Visible;
                regNowButton.Visibility = System.Windows.Visibility.Visible;
                regNowButton.Language = System.Windows.Markup.XmlLanguage.GetLanguage(lcidName);
                regNowButton.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                regSkipButton.Visibility = System.Windows.Visibility.Visible;
                regSkipButton.Language = System.Windows.Markup.XmlLanguage.GetLanguage(lcidName);
                regSkipButton.FlowDirection = System.Windows.FlowDirection.LeftToRight;

                // Chinese tags get a dedicated font, set only on the left-to-right controls,
                // because Chinese never takes the right-to-left branch.
                if (tmpName.StartsWith("zh"))
                {
                    regDescribeTextBlock.FontFamily = new System.Windows.Media.FontFamily("Microsoft JhengHei");
                    regSkipButton.FontFamily = new System.Windows.Media.FontFamily("Microsoft JhengHei");
                    regNowButton.FontFamily = new System.Windows.Media.FontFamily("Microsoft JhengHei");
                }
                // Hides item 4 again for any tag starting with "tr", which also covers Turkish
                // cultures whose LCID differs from the one checked at the top.
                if (tmpName.StartsWith("tr")) // tr is Turkish
                {
                    regBenefit_Item4.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// A 64-bit process gets the first directory and a 32-bit process the second. Both
        /// directories end in a backslash, so file names are appended directly.
        /// </summary>
        private void CheckLogDefaultPath()
        {
            string x86_path = @"C:\Program Files (x86)\MSI\MNT Remind Manager\";
            string x64_path = @"C:\Program Files\PELRAVEL\MNT Remind Manager\";
            
            if(Is64Bit())
            {
                default_log_path = x86_path + "Log_reminder.txt";
                txtPath = x86_path + "version.txt";
            }
            else
            {
                default_log_path = x64_path + "Log_reminder.txt";
                txtPath = x64_path + "version.txt";
            }

        }


        /// <summary>
        /// Ends the process with the current Environment.ExitCode on an unhandled Windows Forms
        /// thread exception; a failure of the exit call itself is swallowed.
        /// </summary>
        public void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            try
            {
                Environment.Exit(Environment.ExitCode);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same exit for any unhandled exception in the domain, except a ThreadAbortException,
        /// which is skipped so an aborted thread does not end the process.
        /// </summary>
        public void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (!(e.ExceptionObject is ThreadAbortException))
            {
                try
                {
                    Environment.Exit(Environment.ExitCode);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns true only when unRegisterUI reads exactly "True", case-sensitive, which is the
        /// string setHiddenReg writes. A missing key gives false. A missing value gives null,
        /// ToString throws, and the catch returns false. As a side effect it sets subkey to the
        /// product key.
        /// </summary>
        private bool readHiddenReg()
        {

            if (Is64Bit())
                subkey = @"SOFTWARE\Wow6432Node\MNT Remind Manager";
            else
                subkey = @"SOFTWARE\MNT Remind Manager";

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subkey))
            {
                if (key != null)
                {
                    try
                    {
                        if (("True" == key.GetValue("unRegisterUI").ToString()))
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
            return false;
        }

        /// <summary>
        /// Shows the window again when the notify icon is clicked, undoing the Collapsed state set
        /// by the skip and later handlers.
        /// </summary>
        private void BeldaRia_NotifyIcon_Click(object sender, EventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Visible;
        }

        
        private void MainWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {


        }

        #region Message Process

        /// <summary>
        /// On a suspend notice the window is minimised if it is not already; the resume and
        /// setting-change codes are matched but do nothing. handled is never set and IntPtr.Zero is
        /// returned, so WPF still processes every message itself.
        /// </summary>
        private IntPtr MessageProc(IntPtr hwnd, int msg, System.IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_POWERBROADCAST)
            {
                switch (wParam.ToInt32())
                {
                    case PBT_APMSUSPEND:
                        if (WindowState != System.Windows.WindowState.Minimized)
                        {
                            WindowState = System.Windows.WindowState.Minimized;
                        }
                        break;
                    case PBT_APMRESUMESUSPEND:
                        break;
                    case PBT_POWERSETTINGCHANGE:
                        break;
                    case PBT_APMRESUMEAUTOMATIC:
                        break;
                }

            }

            return IntPtr.Zero;
        }

        #endregion

        /// <summary>
        /// Cancels every close request, including the title bar button and Alt+F4. The exit paths
        /// in the button handlers call Environment.Exit, which ends the process without raising
        /// this event.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// UTF-8 bytes of the text, then Base64; for example "abc" becomes "YWJj".
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Makes sure the product key holds Register, BootTime, Hidden and SerialNumber. Values are
        /// written only when the setup ImageState value reads IMAGE_STATE_COMPLETE, and in the
        /// existing-key branch, only values that are missing are written.
        /// </summary>
        private void createReg()
        {
            Microsoft.Win32.RegistryKey baseRegistryKey = Registry.LocalMachine;
            Microsoft.Win32.RegistryKey registryvalue = Registry.LocalMachine;
            string stringbootTime;
            // The date is formatted as yyyyMMdd with a fixed en-US culture, so its digits and
            // Gregorian calendar do not depend on the user's culture settings.
            stringbootTime = System.DateTime.Now.ToString("yyyyMMdd", new System.Globalization.CultureInfo("en-US"));
            if (Is64Bit())
                subkey = @"SOFTWARE\Wow6432Node\MNT Remind Manager";
            else
                subkey = @"SOFTWARE\MNT Remind Manager";

            baseRegistryKey = baseRegistryKey.OpenSubKey(subkey, true);

            if (baseRegistryKey != null)
            {
                if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Setup\State", "ImageState", "").ToString() == "IMAGE_STATE_COMPLETE")
                {

                    // Existing values are never overwritten here, so the first BootTime recorded
                    // stays in place.
                    if (baseRegistryKey.GetValue("Register") == null)
                        baseRegistryKey.SetValue("Register", "FALSE");


                    if (baseRegistryKey.GetValue("BootTime") == null)
                        baseRegistryKey.SetValue("BootTime", stringbootTime);


                    if (baseRegistryKey.GetValue("Hidden") == null)
                        baseRegistryKey.SetValue("Hidden", "FALSE");


                    if (baseRegistryKey.GetValue("SerialNumber") == null)
                        baseRegistryKey.SetValue("SerialNumber", barCode);
                }
                baseRegistryKey.Close();
            }
            else
            {
                if (Is64Bit())
                    registryvalue = registryvalue.OpenSubKey(@"SOFTWARE\Wow6432Node", true);
                else
                    registryvalue = registryvalue.OpenSubKey(@"SOFTWARE", true);

                // When the product key is missing, it is created under SOFTWARE, or under
                // SOFTWARE\Wow6432Node for a 64-bit process. All four values are then written
                // together, subject to the same image-state check.
                Microsoft.Win32.RegistryKey newKey = registryvalue.CreateSubKey("MNT Remind Manager");

                if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Setup\State", "ImageState", "").ToString() == "IMAGE_STATE_COMPLETE")
                {

                    newKey.SetValue("Register", "FALSE");
                    newKey.SetValue("BootTime", stringbootTime);
                    newKey.SetValue("Hidden", "FALSE");
                    newKey.SetValue("SerialNumber", barCode);
                }

                // The newly created key and the parent key are closed only after the values are
                // written.
                if (newKey != null)
                {
                    newKey.Close();
                }

                if (registryvalue != null)
                {
                    registryvalue.Close();
                }
            }
        }

        /// <summary>
        /// Returns only the boolean result of InternetGetConnectedState; the connection flags
        /// written into i are discarded.
        /// </summary>
        private bool queryConnected()
        {
            int i = 0;

            bool state = InternetGetConnectedState(out i, 0);

            return state;
        }
        private void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {

            SizeChange();
        }

        /// <summary>
        /// Sizes the window as 1000 by 600 on a 1920 by 1080 screen, scaled to the primary screen's
        /// size and divided by the DPI scale. The DPI scale is the ratio of the Forms screen bounds
        /// to the WPF SystemParameters size of the same screen.
        /// </summary>
        private void SizeChange()
        {
            Double currentscreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            Double currentscreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            Double systemWidth = SystemParameters.PrimaryScreenWidth;
            Double systemHeight = SystemParameters.PrimaryScreenHeight;

            Double dpiscalingWidth = currentscreenWidth / systemWidth;
            Double dpiscalingHeight = currentscreenHeight / systemHeight;

            // Example: a 3840 by 2160 screen at 200% reports 1920 by 1080 in SystemParameters, so
            // the scale is 2 and the width is 1000 × 2 / 2 = 1000. A 1366 by 768 screen at 100%
            // gives 1000 × 1366 / 1920 ≈ 711.5 by 600 × 768 / 1080 ≈ 426.7.
            this.Width = 1000 * (currentscreenWidth / 1920) / dpiscalingWidth;
            this.Height = 600 * (currentscreenHeight / 1080) / dpiscalingHeight;
        }

        #region mutex method

        /// <summary>
        /// Builds a mutex name from the running assembly's file name with the "Global\" prefix, so
        /// every session on the machine shares it. Returns true when the mutex already existed.
        /// When this call created it, ownership is released at once but the object stays referenced
        /// in the static field, so a later instance's check still finds it.
        /// </summary>
        private static bool IsAlreadyRunning
        {
            get
            {
                string strLoc = System.Reflection.Assembly.GetExecutingAssembly().Location;
                System.IO.FileSystemInfo fileInfo = new System.IO.FileInfo(strLoc);
                string sExeName = fileInfo.Name;

                bool bCreatedNew;
                mutex = new Mutex(true, "Global\\" + sExeName, out bCreatedNew);
                if (bCreatedNew)
                    mutex.ReleaseMutex();

                return !bCreatedNew;
            }
        }
        #endregion

        void WindowRenderCompleted()
        {
        }


        /// <summary>
        /// Writes the version file and the drive health report, each only when its file does not
        /// exist yet, so an existing file is never rewritten. It depends on CheckLogDefaultPath
        /// having set both paths.
        /// </summary>
        private void log_record()
        {
            if (!System.IO.File.Exists(txtPath))
            {

                //创建一个FileStream，以便下面的StreamWriter操作(因为StreamWriter的构造函数中里没有为路径该参数，所以要先创建FileStream)
                try
                {
                    // OpenOrCreate on a path just found missing creates an empty file for the
                    // writer.
                    System.IO.FileStream fs = new System.IO.FileStream(txtPath, System.IO.FileMode.OpenOrCreate);

                    System.IO.StreamWriter writer = new System.IO.StreamWriter(fs);
                    //将此信息回写到刚才打开的文件中
                    System.Diagnostics.FileVersionInfo myFileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.ExecutablePath);
                    // The product version is read from the running executable's version resource
                    // and written as one "Version: …" line.
                    string version = myFileVersion.ProductVersion;
                    writer.WriteLine("Version: " + version);

                    writer.Close();
                    fs.Close();

                }
                catch
                {

                }
            }

            if (!System.IO.File.Exists(default_log_path))
            {

                //创建一个FileStream，以便下面的StreamWriter操作(因为StreamWriter的构造函数中里没有为路径该参数，所以要先创建FileStream)
                try
                {
                    System.IO.FileStream fs = new System.IO.FileStream(default_log_path, System.IO.FileMode.OpenOrCreate);

                    System.IO.StreamWriter writer = new System.IO.StreamWriter(fs);

                    // Drives are keyed 0, 1, 2, … in the order Win32_DiskDrive enumerates them;
                    // the later SMART steps find entries by PNP device id, not by this key.
                    Dictionary<int, HDD> drives = new Dictionary<int, HDD>();

                    ManagementObjectSearcher wmi_HD = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");

                    int intDrive = 0;
                    foreach (ManagementObject drive in wmi_HD.Get())
                    {
                        //Create new HDD instance
                        HDD hdd = new HDD();
                        // A null Model, InterfaceType or PNPDeviceID makes ToString throw, and the
                        // outer catch then abandons the whole report.
                        hdd.Model = drive["Model"].ToString().Trim();
                        hdd.Type = drive["InterfaceType"].ToString().Trim();
                        hdd.PnPId = drive["PNPDeviceID"].ToString().Trim();

                        //Add this hard drive to the list
                        drives.Add(intDrive, hdd);
                        ++intDrive;
                    }

                    // Serial numbers are matched by position: the nth physical media entry goes to
                    // the nth drive. Entries beyond the drive count are ignored by the break, and
                    // a null serial is stored as "None".
                    ManagementObjectSearcher diskDriveMap = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                    intDrive = 0;
                    foreach (ManagementObject mediaType in diskDriveMap.Get())
                    {

                        if (intDrive >= drives.Count)
                            break;

                        drives[intDrive].Serial = mediaType["SerialNumber"] == null ? "None" : mediaType["SerialNumber"].ToString().Trim();
                        ++intDrive;
                    }


                    {    //SMART

                        //Search for all physical devices
                        ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_DiskDrive");

                        //Switch search to SMART
                        searcher.Scope = new System.Management.ManagementScope(@"\root\wmi");
                        // The same searcher is reused with the root\wmi scope, which holds the
                        // storage driver's failure-prediction classes; each new Query replaces the
                        // previous one.
                        searcher.Query = new ObjectQuery("Select * from MSStorageDriver_FailurePredictStatus");

                        intDrive = 0;
                        //Loop through every disk device
                        foreach (ManagementObject drive in searcher.Get())
                        {
                            //Get Name and Serial
                            string id = drive.Properties["InstanceName"].Value.ToString();

                            //Loop through each drive that we already know exists
                            foreach (KeyValuePair<int, HDD> pair in drives)
                            {
                                int key = pair.Key;
                                HDD value = pair.Value;

                                //Does this SMART drive Ids match the drive we already know about?
                                if (string.Compare(id.Substring(0, id.Length - 2), value.PnPId, true) == 0)
                                {
                                    //Yes - Store SMART data in the Dictionary's HDD instance
                                    intDrive = key;
                                    // A SMART entry matches a drive when its InstanceName without
                                    // the last two characters (such as a trailing "_0") equals the
                                    // drive's PNPDeviceID, ignoring case. IsOK is the inverse of
                                    // PredictFailure.
                                    drives[intDrive].IsOK = !(bool)drive.Properties["PredictFailure"].Value;
                                }
                            }
                            // intDrive is reassigned from the matching key inside the loop, so
                            // this increment does not choose which drive the next entry updates.
                            ++intDrive;
                        }

                        //Switch to another SMART type
                        searcher.Query = new ObjectQuery("Select * from MSStorageDriver_FailurePredictData");

                        intDrive = 0;
                        //Loop through every disk device
                        foreach (ManagementObject drive in searcher.Get())
                        {
                            //Properties of the SMART data
                            var data = (byte[])drive.Properties["VendorSpecific"].Value;
                            string id = drive.Properties["InstanceName"].Value.ToString();

                            //Each of the 30 blocks of SMART data
                            for (int i = 0; i < 30; ++i)
                            {
                                // Each block has its own try, so a short buffer or a failed
                                // attribute lookup skips only that block and the remaining blocks
                                // are still read.
                                try
                                {
                                    // Block i starts at byte i × 12 + 2: attribute id at +0, flags
                                    // at +2, current at +3, worst at +4, and the raw value at +5
                                    // read as four bytes in the machine's byte order. For i = 1
                                    // that is id at byte 14, flags at 16, current at 17, worst at
                                    // 18 and raw bytes 19 to 22.
                                    int id_papa = data[i * 12 + 2];

                                    int flags = data[i * 12 + 4];

                                    //Is this block set to “prefailure warranty”?
                                    bool prefailure = (flags & 0x1) == 0x1;//true - warranty period

                                    int current = data[i * 12 + 5];
                                    int worst = data[i * 12 + 6];
                                    int raw = System.BitConverter.ToInt32(data, i * 12 + 7);
                                    // A block with attribute id 0 is empty and skipped; the values
                                    // read above for that block are discarded.
                                    if (id_papa == 0) continue;
                                    //Loop through each drive that we already know exists
                                    foreach (KeyValuePair<int, HDD> pair in drives)
                                    {
                                        int key = pair.Key;
                                        HDD value = pair.Value;

                                        //Does this SMART drive Id match the drive we already know about?
                                        if (string.Compare(id.Substring(0, id.Length - 2), value.PnPId, true) == 0)
                                        {
                                            //Yes - Store each SMART piece of information in the appropriate Dictionary instance
                                            intDrive = key;
                                            // The attribute object is fetched from the matched
                                            // drive by attribute id and updated in place; IsOK is
                                            // false when the block's prefailure flag bit is set.
                                            Smart smart = drives[intDrive].Attributes[id_papa];
                                            smart.Current = current;
                                            smart.Worst = worst;
                                            smart.Data = raw;
                                            smart.IsOK = !prefailure;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                            ++intDrive;
                        }

                        //Another SMART type
                        searcher.Query = new ObjectQuery("Select * from MSStorageDriver_FailurePredictThresholds");

                        intDrive = 0;
                        //Grab data for every drive
                        foreach (ManagementObject drive in searcher.Get())
                        {
                            //Get Name, Attribute #, and current threshold for the device
                            var data = (byte[])drive.Properties["VendorSpecific"].Value;
                            string id = drive.Properties["InstanceName"].Value.ToString();

                            //Loop through 30 blocks of SMART data
                            for (int i = 0; i < 30; ++i)
                            {
                                try
                                {
                                    //Each block has the attribute number
                                    int id_papa = data[i * 12 + 2];

                                    // In the threshold data, the threshold byte follows the
                                    // attribute id, at i × 12 + 3; for block 1 that is byte 15.
                                    int threshold = data[i * 12 + 3];
                                    // There may be more empty blocks than there are attributes, so ignore them
                                    if (id_papa == 0) continue;
                                    //Loop through each drive that we already know exists
                                    foreach (KeyValuePair<int, HDD> pair in drives)
                                    {
                                        int key = pair.Key;
                                        HDD value = pair.Value;

                                        //Does this SMART drive Id match the drive we already know about?
                                        if (string.Compare(id.Substring(0, id.Length - 2), value.PnPId, true) == 0)
                                        {
                                            intDrive = key;
                                            Smart smart = drives[intDrive].Attributes[id_papa];
                                            smart.Threshold = threshold;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                            ++intDrive;
                        }


                        // Print all hard drives
                        foreach (KeyValuePair<int, HDD> pair in drives)
                        {
                            writer.WriteLine("-----------------------------------------------------");

                            // "{0}" is filled with OK or BAD from the drive's IsOK; serial, model
                            // and interface type are joined into the same line.
                            writer.WriteLine(" DRIVE ({0}): " + pair.Value.Serial + " - " + pair.Value.Model + " - " + pair.Value.Type, pair.Value.IsOK ? "OK" : "BAD");

                            writer.WriteLine("-----------------------------------------------------");
                            writer.WriteLine("");
                            writer.WriteLine("ID                   Current  Worst  Threshold  Data  Status");

                            foreach(KeyValuePair<int,Smart> value in pair.Value.Attributes)
                            {
                                // Only attributes whose HasData is true are printed, one
                                // tab-separated line each, ending in "OK" or nothing.
                                if(value.Value.HasData)
                                {
                                    writer.WriteLine(value.Value.Attribute + "\t " + value.Value.Current + "\t " + value.Value.Worst + "\t " + value.Value.Threshold + "\t " + value.Value.Data + " " + (value.Value.IsOK ? "OK" : ""));
                                }
                            }

                            writer.WriteLine();
                            writer.WriteLine();
                            writer.WriteLine();
                        }

                        Console.ReadLine();

                        // Closing the writer flushes its buffer, so the report reaches disk only
                        // at this point.
                        writer.Close();
                        fs.Close();

                    }


                }
                    
                catch
                {
                }
                }

        }




        /// <summary>
        /// Sets StartActivate first, whether or not a connection exists. When online, it starts a
        /// process whose file name is the registration address built from barCode and the encoded
        /// date; a start failure is shown as the exception text. When offline, the network warning
        /// is shown only if it is currently Hidden, so a Collapsed warning stays collapsed.
        /// </summary>
        private void regNowButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetRegistryForSCMFB();

            if (queryConnected())
            {
                String boottime;

                boottime = System.DateTime.Now.ToString("yyyyMMdd", new System.Globalization.CultureInfo("en-US"));

                System.Diagnostics.Process proc = new System.Diagnostics.Process();


                // The date digits are replaced by encodeDateString, so the address carries the
                // encoded form rather than plain yyyyMMdd.
                boottime = encodeDateString(boottime);
                proc.StartInfo.FileName = @"https://register.example/ap_register/mnt/" + barCode + @"?b=" + boottime;
                try
                {
                    proc.Start();
                }
                catch (System.Exception ex)
                {
                    System.Windows.MessageBox.Show(System.Convert.ToString(ex));
                }
            }
            else
            {
                if (System.Windows.Visibility.Hidden == ucNetworkWarningPop.Visibility)
                    ucNetworkWarningPop.Visibility = System.Windows.Visibility.Visible;
            }

            

        }

        /// <summary>
        /// Sets StartActivate to "True" only when the value already exists; a missing value or a
        /// missing key is left as it is.
        /// </summary>
        private void SetRegistryForSCMFB()
        {
            //set StartActivate true
            Microsoft.Win32.RegistryKey registryvalue = Registry.LocalMachine;
            if (Is64Bit())
                subkey = @"SOFTWARE\Wow6432Node\MNT Remind Manager";
            else
                subkey = @"SOFTWARE\MNT Remind Manager";

            registryvalue = registryvalue.OpenSubKey(subkey, true);

            if (registryvalue != null)
            {
                if (registryvalue.GetValue("StartActivate") != null)
                {
                    registryvalue.SetValue("StartActivate", "True");
                }

                registryvalue.Close();
            }
        }

        /// <summary>
        /// Sets StartActivate, collapses the window, then ends the process with code 0 through
        /// Environment.Exit, which does not go through the cancelling Closing handler.
        /// </summary>
        private void regLaterButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetRegistryForSCMFB();

            if (System.Windows.Visibility.Visible == this.Visibility)
                this.Visibility = System.Windows.Visibility.Collapsed;
            try
            {
                System.Environment.Exit(0);
                System.Windows.Application.Current.Shutdown(0);
            }
            catch (System.Exception)
            {
            }

        }

        /// <summary>
        /// CreateSubKey opens the product key for writing, creating it if needed, and unRegisterUI
        /// is set to "True", the exact string readHiddenReg checks. Failures such as missing rights
        /// to the machine hive are swallowed.
        /// </summary>
        private void setHiddenReg()
        {
            if (Is64Bit())
                subkey = @"SOFTWARE\Wow6432Node\MNT Remind Manager";
            else
                subkey = @"SOFTWARE\MNT Remind Manager";

            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(subkey))
                {
                    if (key != null)
                    {
                        key.SetValue("unRegisterUI", "True");

                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Starts setup.exe silently with a response file named after "/f1" with no space. For a
        /// 64-bit process the arguments are ` /s /f1"&lt;first directory&gt;\suninstall.iss"`.
        /// UseShellExecute is false, so the file is started directly, and the call does not wait
        /// for it to finish.
        /// </summary>
        void UninstallProcedure()
        {
            string x86_path = @"C:\Program Files (x86)\MSI\MNT Remind Manager";
            string x64_path = @"C:\Program Files\PELRAVEL\MNT Remind Manager";

            System.Diagnostics.ProcessStartInfo start = new ProcessStartInfo();
            start.FileName = "setup.exe";
            // Enter in the command line arguments, everything you would enter after the executable name itself
            if (Is64Bit())
                start.Arguments = " /s /f1" + "\"" + x86_path + "\\" + "suninstall.iss" + "\"";
            else
                start.Arguments = " /s /f1" + "\"" + x64_path + "\\" + "suninstall.iss" + "\"";

            start.CreateNoWindow = false;
            start.UseShellExecute = false;
            start.WindowStyle = ProcessWindowStyle.Hidden;
            // Enter the execution command, and enjoy!
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo = start;
            proc.Start();
        }

        /// <summary>
        /// The search covers all task folders, while the delete addresses the root folder by the
        /// same name; the TaskService is disposed when the using block ends.
        /// </summary>
        void DeleteTaskSchedule()
        { 
            using (Microsoft.Win32.TaskScheduler.TaskService ts = new Microsoft.Win32.TaskScheduler.TaskService())
            {                
                Microsoft.Win32.TaskScheduler.Task t = ts.FindTask("PELRAVEL_OnlineRegister", true);
                if (t != null)
                {
                    ts.RootFolder.DeleteTask("PELRAVEL_OnlineRegister");
                }
            }
        }

        /// <summary>
        /// Opens whatever key subkey last named and returns BootTime converted to a string. A
        /// missing key or value gives a single space " ", not an empty string, so callers must
        /// compare against " ".
        /// </summary>
        private string readReg()
        {
            Microsoft.Win32.RegistryKey baseRegistryKey = Registry.LocalMachine;
            baseRegistryKey = baseRegistryKey.OpenSubKey(subkey, true);

            if (baseRegistryKey != null)
            {
                string data = System.Convert.ToString(baseRegistryKey.GetValue("BootTime"));


                if (baseRegistryKey.GetValue("BootTime") != null)
                {
                    return (data);
                }
                else
                {
                    return " ";
                }
            }
            else
            {
                return " ";
            }
        }

        /// <summary>
        /// Sets Register to "TRUE" only when the value already exists in the key subkey last named;
        /// nothing is created.
        /// </summary>
        private void setReg()
        {
            Microsoft.Win32.RegistryKey baseRegistryKey = Registry.LocalMachine;
            baseRegistryKey = baseRegistryKey.OpenSubKey(subkey, true);

            if (baseRegistryKey != null)
            {
                if (baseRegistryKey.GetValue("Register") != null)
                {
                    baseRegistryKey.SetValue("Register", "TRUE");
                }
                baseRegistryKey.Close();
            }
        }

        /// <summary>
        /// Returns false only when Register is exactly "FALSE". Any other text, a missing value or
        /// a missing key counts as registered and returns true. The key is closed on each branch
        /// that opened it.
        /// </summary>
        private bool checkReg()
        {
            Microsoft.Win32.RegistryKey registrysubkey = Registry.LocalMachine;
            registrysubkey = registrysubkey.OpenSubKey(subkey, true);

            if (registrysubkey != null)
            {
                if (registrysubkey.GetValue("Register") != null)
                {
                    String registry_value = registrysubkey.GetValue("Register").ToString();
                    if ("FALSE" == registry_value)
                    {
                        registrysubkey.Close();
                        return false;
                    }
                    else
                    {
                        registrysubkey.Close();
                        return true;
                    }
                }
                else
                {
                    registrysubkey.Close();
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Removes the autorun value from the current user's Run key, passing false so a missing
        /// value raises no error, then deletes a product subkey.
        /// </summary>
        private void deleteReg()
        {
            //delete regkey Run
            string Run = @"Software\Microsoft\Windows\CurrentVersion\Run";
            Microsoft.Win32.RegistryKey registryvalue = Registry.CurrentUser.OpenSubKey(Run, true);

            try
            {
                if (registryvalue != null)
                {
                    registryvalue.DeleteValue("pelravelReminder", false);
                    registryvalue.Close();
                }


                // A 64-bit process deletes the subkey from the current user's hive, a 32-bit
                // process from the local machine hive. DeleteSubKey throws when the key is missing
                // or has child keys, and the empty catch swallows that.
                if (Is64Bit())
                {
                    // Run64 names the same path as Run, so this second DeleteValue finds the value
                    // already removed and, with throwOnMissingValue false, does nothing.
                    string Run64 = @"Software\Microsoft\Windows\CurrentVersion\Run";
                    Microsoft.Win32.RegistryKey registryvalue64 = Registry.CurrentUser.OpenSubKey(Run64, true);

                    if (registryvalue64 != null)
                    {
                        registryvalue64.DeleteValue("pelravelReminder", false);
                        registryvalue64.Close();
                    }

                    // delete regkey pelravel
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(@"Software\pelravel\MNT Remind Manager");
                }
                else
                {
                    // delete regkey pelravel
                    Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(@"Software\pelravel\MNT Remind Manager");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reports the bitness of the current process from its pointer size: 8 bytes means 64-bit.
        /// A 32-bit process on 64-bit Windows returns false.
        /// </summary>
        private bool Is64Bit()
        {
            if (IntPtr.Size == 8)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Output is one leading digit r, then one character per input character shifted by r, then
        /// r random padding characters. Every character other than '0' is shifted by 16 + r, while
        /// '0' is shifted by 26 + r. Example with r = 4 and input "1230": the result is "4EFGN"
        /// followed by four random characters.
        /// </summary>
        private string encodeDateString(string dateString)
        {
            char[] tmp = dateString.ToCharArray();
            string result = "";
            int randNumberStart = 0;
            Random random = new Random();
            // Random.Next excludes its upper bound, so r is 4 to 8 and the leading digit is always
            // one character.
            randNumberStart = random.Next(4, 9);

            result += randNumberStart.ToString();
            foreach (char c in tmp)
            {
                if (c == '0')
                {
                    // The extra 10 puts '0' one code past '9' for the same r; with r = 4, '9'
                    // becomes 'M' and '0' becomes 'N'.
                    result += ((char)(c + WM_CLOSE + PBT_APMPOWERSTATUSCHANGE + randNumberStart)).ToString();
                }
                else
                {
                    result += ((char)(c + WM_CLOSE + randNumberStart)).ToString();
                }
            }
            // The r padding characters come from codes 48 to 90, the range '0' to 'Z', which
            // includes the punctuation ':' to '@'.
            for (int i = 0; i < randNumberStart; i++)
            {
                result += ((char)random.Next(48, 91)).ToString();
            }
            return result;
        }

        /// <summary>
        /// Sets StartActivate and minimises the window; the process keeps running.
        /// </summary>
        private void register_minimize_Click(object sender, RoutedEventArgs e)
        {

            SetRegistryForSCMFB();

            if (WindowState != System.Windows.WindowState.Minimized)
            {
                WindowState = System.Windows.WindowState.Minimized;
            }
        }

        /// <summary>
        /// Besides setting StartActivate, this handler writes unRegisterUI so readHiddenReg returns
        /// true afterwards. It then collapses the window and ends the process with code 0.
        /// </summary>
        private void regSkipButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetRegistryForSCMFB();
            setHiddenReg();
            this.Visibility = System.Windows.Visibility.Collapsed;
            try
            {
                System.Environment.Exit(0);
                System.Windows.Application.Current.Shutdown(0);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Appends to "log.txt" relative to the current working directory, creating the file if
        /// missing. Each entry starts on a new line with the time and date in the current culture's
        /// long formats, then the message, then a dashed line. The using block closes the file
        /// after each entry.
        /// </summary>
        public static void Log(string logMessage)
        {

            using (System.IO.StreamWriter w = System.IO.File.AppendText("log.txt"))
            {
                w.Write("\r\nLog Entry : ");
                w.WriteLine("{0} {1}", System.DateTime.Now.ToLongTimeString(), System.DateTime.Now.ToLongDateString());
                w.WriteLine("  :");
                w.WriteLine("  :{0}", logMessage);
                w.WriteLine("-------------------------------");
            }
        }



    }
}
