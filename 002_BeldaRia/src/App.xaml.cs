using System.Management;
using System.Windows;

namespace BeldaRia
{
    /// <summary>
    /// Starts the reminder with the barcode of the monitor: the serial number that WMI reports for it
    /// (root\wmi WmiMonitorID), kept in Properties["barCode"]. Without one, barCodeEmpty is set.
    /// </summary>
    public partial class App : Application
    {
        public static bool barCodeEmpty = true;

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(@"root\wmi", "SELECT * FROM WmiMonitorID"))
                {
                    foreach (ManagementObject monitor in searcher.Get())
                    {
                        string serial = string.Empty;
                        foreach (ushort c in (ushort[])monitor["SerialNumberID"])
                        {
                            if (c == 0)
                                break;
                            serial += (char)c;
                        }

                        if (serial.Trim().Length > 0)
                        {
                            Properties["barCode"] = serial.Trim();
                            barCodeEmpty = false;
                            break;
                        }
                    }
                }
            }
            catch (ManagementException)
            {
            }

            base.OnStartup(e);
        }
    }
}
