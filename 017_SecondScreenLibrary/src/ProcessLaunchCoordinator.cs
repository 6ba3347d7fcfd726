/*
 * Starts the programs of each layout, in order, and reports each program's main window with the
 * number of its region (1 for the first program of a layout). A program's window is the main
 * window of its process, or the window that returnProcessID reports for its process ID (from a
 * helper that knows it better); a program without one within ten seconds is skipped. When every
 * program has been handled, OnAllTaskDone is raised.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using SplitWindowAction;

namespace SecondScreenLibrary
{
    class ProcessLaunchCoordinator
    {
        private const int WindowWaitMilliSeconds = 10000;
        private const int PollMilliSeconds = 200;

        public delegate void dlg_ProcLaunchDown(int id, IntPtr handle, ActionInfo info);
        public event dlg_ProcLaunchDown OnProcLaunchDone;
        public event EventHandler OnAllTaskDone;

        private readonly Dictionary<int, IntPtr> reportedWindows = new Dictionary<int, IntPtr>();
        private readonly TaskWrapper launchTask = new TaskWrapper();
        private Dictionary<ActionInfo, List<string>> pending;

        public ProcessLaunchCoordinator()
        {
            launchTask.OnHandleTask += LaunchAll;
        }

        public void returnProcessID(int processID, int windowHandle)
        {
            lock (reportedWindows)
                reportedWindows[processID] = (IntPtr)windowHandle;
        }

        public void Launch(Dictionary<ActionInfo, List<string>> actions)
        {
            pending = actions;
            launchTask.Start();
        }

        private void LaunchAll()
        {
            foreach (var action in pending)
            {
                for (int i = 0; i < action.Value.Count; i++)
                {
                    IntPtr window = StartAndWait(action.Value[i]);
                    if (window != IntPtr.Zero)
                        OnProcLaunchDone?.Invoke(i + 1, window, action.Key);
                }
            }
            OnAllTaskDone?.Invoke(this, EventArgs.Empty);
        }

        private IntPtr StartAndWait(string path)
        {
            try
            {
                using (Process process = Process.Start(path))
                {
                    for (int waited = 0; waited < WindowWaitMilliSeconds; waited += PollMilliSeconds)
                    {
                        process.Refresh();
                        lock (reportedWindows)
                            if (reportedWindows.TryGetValue(process.Id, out IntPtr reported))
                                return reported;
                        if (process.HasExited)
                            return IntPtr.Zero;
                        if (process.MainWindowHandle != IntPtr.Zero)
                            return process.MainWindowHandle;
                        Thread.Sleep(PollMilliSeconds);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Log("launch " + path + " failed: " + e.Message);
            }
            return IntPtr.Zero;
        }
    }
}
