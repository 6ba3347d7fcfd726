/*
 * Checks whether the current Windows user holds the built-in Administrator role, and relaunches a
 * fixed executable path with an elevation request.
 */
using System.Diagnostics;
using System.Security.Principal;

namespace OSDPopupHandler.Helper
{
    internal class AdminHelper
    {
        public static bool IsAdmin()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        public static void RestartElevated()
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.UseShellExecute = true;
            psi.CreateNoWindow = true;
            psi.WorkingDirectory = System.Environment.CurrentDirectory;
            psi.FileName = @"C:\Program Files\GamingIntelligence\OSDPopupHandler.exe";
            // The "runas" verb needs UseShellExecute and makes Windows show the elevation prompt;
            // declining it makes Process.Start throw, and the empty catch lets the method return
            // normally.
            psi.Verb = "runas";
            try
            {
                Process.Start(psi);
            }
            catch
            {
            }
        }
    }
}
