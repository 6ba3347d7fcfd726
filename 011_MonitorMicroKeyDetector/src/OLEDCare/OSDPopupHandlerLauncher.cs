/*
 * Starts the OSDPopupHandler executable from a fixed install path, either bare or with an ID and
 * an event type as arguments. Launch failures are logged and swallowed.
 */
using System;
using System.Diagnostics;
using MonitorMicroKeyDetector.Helper;

namespace MonitorMicroKeyDetector.OLEDCare
{
    class OSDPopupHandlerLauncher
    {
        public static void LaunchPopupHandler()
        {
            try {
                // Disposing the Process object frees only the local handle; the started handler
                // keeps running.
                using (var myprocess = new Process())
                {
                    var path = "C:\\Program Files\\GamingIntelligence\\OSDPopupHandler.exe";

                    myprocess.StartInfo.FileName = path;
                    myprocess.Start();
                }
            }
            catch (Exception ex){
                LogHelper.ConsoleLog("OSDPopupHandler Launch fail:" + ex.Message);
            }

           
        }

        public static void LaunchPopupHandlerWithArgs(string ID, string EventType)
        {
            try
            {
                using (var myprocess = new Process())
                {
                    var path = "C:\\Program Files\\GamingIntelligence\\OSDPopupHandler.exe";

                    myprocess.StartInfo.FileName = path;
                    // The two values are joined with a single space into two command-line
                    // arguments; MsgSender passes integer strings here.
                    myprocess.StartInfo.Arguments = ID + " " + EventType;
                    myprocess.Start();
                }
            }
            catch (Exception ex)
            {
                LogHelper.ConsoleLog("OSDPopupHandler Launch fail:" + ex.Message);
            }


        }
    }
}
