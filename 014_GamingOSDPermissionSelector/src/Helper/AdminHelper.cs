/*
 * Launches the monitor tool at a fixed install path, either through the shell with elevation or as
 * a plain child process. It passes an argument that tells the tool whether the launch came from
 * autostart.
 */
using Microsoft.Win32;
using System.Diagnostics;
using System;
using System.Windows;
using System.Windows.Ink;
using static GamingOSDPermissionSelector.Helper.RegistryUnit;

namespace GamingOSDPermissionSelector.Helper
{
    public class AdminHelper
    {
        public static void StartElevated()
        {
            string args = string.Empty;
            ProcessStartInfo processInfo = new ProcessStartInfo();
            processInfo.UseShellExecute = true;
            processInfo.CreateNoWindow = true;
            processInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            processInfo.FileName = @"C:\Program Files\GamingIntelligence\GamingIntelligence.exe";
            if (AppSetting.IsAutoRunning)
                args = "-adminauto";
            else
                args = "-admin";
            processInfo.Arguments = args;
            
            // With UseShellExecute set, runas asks for elevation through UAC; if the user
            // declines, Process.Start throws and the error is ignored.
            processInfo.Verb = "runas";

            try
            {
                Process.Start(processInfo); 
            }
            catch 
            { 
            }           
        }

        public static void Start()
        {
            // Disposing only frees the process handle; the started program keeps running. Failures
            // here are not caught and reach the caller.
            using (Process _proc = new Process())
            {
                string arg = string.Empty;

                if (AppSetting.IsAutoRunning)
                    arg = " -userauto";
                else
                    arg = "-user";

                _proc.StartInfo.FileName = @"C:\Program Files\GamingIntelligence\GamingIntelligence.exe";
                _proc.StartInfo.Arguments = arg;
                _proc.Start();
            }
        }
    }
}
