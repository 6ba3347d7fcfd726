/*
 * Coordinates three child view models for actions, open windows and displays, and exposes WPF
 * commands. Those commands edit saved actions, move the selected windows onto a display in a split
 * layout, and apply actions. Applying an action resolves its target display, collects the enabled
 * program paths and hands an action-to-paths dictionary to ProcessLaunchCoordinator. Each launched
 * window comes back through OnProcLaunchDone and is moved on the UI thread, and OnAllTaskDone
 * clears IsApplyAction and raises OnMoveWindowsCompleted. A display change re-reads the devices
 * and pushes the new list into the action model, and dispatcher shutdown disposes the window
 * poller.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Controls;

using Microsoft.Win32;

using GamingOSDLiteLibrary.Display;

namespace SecondScreenLibrary
{
    /// <summary>
    /// Requires a running WPF Application, because Init hooks Application.Current.Dispatcher and
    /// launched windows are moved through it.
    /// </summary>
    public class SecondScreenViewModel : ISecondScreen, IDisposable
    {
        /// <summary>
        /// Launches the programs of applied actions. ReceiveMessage forwards window messages to it,
        /// and its two events drive window placement and completion.
        /// </summary>
        ProcessLaunchCoordinator ProcLaunchCoordinator;
        /// <summary>
        /// Target of the pending file dialog. AddProcessPathCommand sets it, and fileDialog_FileOk
        /// writes the chosen path into it.
        /// </summary>
        SplitWindowAction.ProcessInfo procInfo;

        public ActionViewModel ActListViewModel { get { return actListViewModel; } }
        public WindowListViewModel WndListViewModel { get { return wndListViewModel; } }
        public DeviceListViewModel DevListViewModel { get { return devListViewModel; } }

        /// <summary>
        /// The child view models are created by field initializers, so they exist before the
        /// constructor's Init runs and wires them together.
        /// </summary>
        private ActionViewModel actListViewModel = new ActionViewModel();
        private WindowListViewModel wndListViewModel = new WindowListViewModel();
        private DeviceListViewModel devListViewModel = new DeviceListViewModel();

        public delegate void dlg_OnApplyActionFailed();
        /// <summary>
        /// Raised when an apply cannot start, either because there is no current action or because
        /// no display can be used as a fallback.
        /// </summary>
        public event dlg_OnApplyActionFailed OnApplyActionFailed;

        public delegate void dlg_MoveWindowsCompleted();
        /// <summary>
        /// Raised after a direct window move succeeds and after the launch coordinator reports that
        /// all tasks are done.
        /// </summary>
        public event dlg_MoveWindowsCompleted OnMoveWindowsCompleted;

        /// <summary>
        /// Raised with a null sender and null args after a display change has refreshed both device
        /// lists.
        /// </summary>
        public event EventHandler OnDevListRefreshed;

        public SecondScreenViewModel()
        {
            Init();
        }

        /// <summary>
        /// Each get returns a new RelayCommand, which holds no state beyond its lambda.
        /// </summary>
        public ICommand DeleteActionCommand
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    // A parameter that is not an ActionInfo gives null, and removing null leaves
                    // the list unchanged, but the reselection below still runs.
                    var action = parameter as SplitWindowAction.ActionInfo;

                    ActListViewModel.ActionList.Remove(action);

                    // When no saved actions remain, the current action reverts to NorActionInfo
                    // and action functions are disabled; otherwise the first saved action becomes
                    // current and selected.
                    if (ActListViewModel.ActionList.Count == 0)
                    {
                        ActListViewModel.ChangeActionInfo(ActListViewModel.NorActionInfo);
                        ActListViewModel.ActionFunEnabled = false;
                        return;
                    }

                    ActListViewModel.ChangeActionInfo(ActListViewModel.ActionList.First());
                    ActListViewModel.ActionSelectedIndex = 0;
                });
            }
        }

        /// <summary>
        /// Sets the display of NorActionInfo, the fallback action that becomes current when the
        /// saved list empties.
        /// </summary>
        public ICommand ChangeNorActionDeviceCommand
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    var device = parameter as DeviceInfo;
                    ActListViewModel.NorActionInfo.Device = device;
                });
            }
        }

        public ICommand ChangeNorActionCommand
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    ActListViewModel.ChangeActionInfo(ActListViewModel.NorActionInfo);
                });
            }
        }

        public ICommand ChangeActionCommand
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    // Any parameter that is not an ActionInfo ends in ChangeActionInfo(null).
                    var action = parameter as SplitWindowAction.ActionInfo;

                    if (action == null)
                    {
                        ActListViewModel.ChangeActionInfo(null);
                        return;
                    }

                    ActListViewModel.ChangeActionInfo(action);
                });
            }
        }

        public ICommand CleanActionInfoCommand
        {
            get
            {
                return new RelayCommand((Parameter) =>
                {
                    // Blanks every process path of the current action but keeps the entries
                    // themselves and their Enabled flags.
                    if(ActListViewModel.CurActionInfo != null)
                    {
                        foreach (var proc in ActListViewModel.CurActionInfo.ProcessPath)
                        {
                            proc.ProcessPath = string.Empty;
                        }
                    }
                });
            }
        }

        public ICommand SelectBoundCommand
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    // The parameter must be a Tuple of bound name and action. Any other type
                    // throws InvalidCastException, which the empty catch discards, and a null
                    // parameter casts to null and is skipped.
                    try
                    {
                        var tuple = (Tuple<string, SplitWindowAction.ActionInfo>)parameter;
                        if (tuple != null)
                        {
                            // The bound is stored by name, and
                            // ProcLaunchCoordinator_OnProcLaunchDone later parses it with
                            // BoundsUtil.GetType.
                            tuple.Item2.ActionBound = tuple.Item1;
                        }
                    }
                    catch
                    {

                    }
                });
            }
        }

        public ICommand SelectDeviceCommand
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    var tuple = (Tuple<SplitWindowAction.ActionInfo, DeviceInfo>)parameter;
                });
            }
        }

        public ICommand AddProcessPathCommand
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    // The target ProcessInfo is kept in a field because the FileOk handler
                    // receives only the dialog.
                    procInfo = null;
                    procInfo = parameter as SplitWindowAction.ProcessInfo;

                    OpenFileDialog fileDialog = new OpenFileDialog();
                    fileDialog.Filter = "Execution file|*.exe";
                    // Shortcuts are resolved, so the stored path is the target executable rather
                    // than the shortcut file.
                    fileDialog.DereferenceLinks = true;
                    fileDialog.FileOk += new System.ComponentModel.CancelEventHandler(fileDialog_FileOk);
                    // ShowDialog is modal, so FileOk, which is raised only when the user confirms,
                    // writes the path before this command returns. Cancelling leaves the path
                    // untouched.
                    fileDialog.ShowDialog();
                });
            }
        }

        public ICommand ActionApplyCommand
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    LogHelper.Log("ActionApplyCommand start");

                    // A fresh list is made for each run; onApplyAction fills it with the enabled
                    // paths and uses it as the dictionary value passed to the launcher.
                    var path = new List<string>();
                    onApplyAction(path);

                    LogHelper.Log("ActionApplyCommand end");
                });
            }
        }

        public ICommand ScenarioActionApplyCommand
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    // Each entry maps an action to its program paths. Entries whose display is not
                    // connected are dropped in onApplyScenarioAction.
                    var dictionary = parameter as Dictionary<SplitWindowAction.ActionInfo, List<string>>;
                    onApplyScenarioAction(dictionary);
                });
            }
        }

        public ICommand AddActionCommand
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    // Expects the TextBox itself. The box is cleared after every attempt, and an
                    // empty name adds nothing.
                    var textBox = parameter as TextBox;
                    onAddActionToList(textBox.Text);
                    textBox.Text = string.Empty;
                });
            }
        }

        public ICommand MoveWindowCommand
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    // Item1 is the device name and Item2 is the bounds type name, which
                    // BoundsUtil.GetType parses.
                    var Device = (Tuple<string, string>)parameter;

                    var devName = Device.Item1;
                    var stringtype = Device.Item2;

                    onMoveWindowCmdInvoked(devName, BoundsUtil.GetType(stringtype));
                });
            }
        }

        public ICommand UpdateSelectedWindows
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    // Selection notifications that arrive while the window list is being rebuilt
                    // are ignored, so the stored selection stays as it was.
                    if (WndListViewModel.IsWindowsUpdating)
                    {
                        return;
                    }

                    var selectedWnds = new List<WindowInfo>();
                    try
                    {
                        // The view passes a non-generic IList. If the cast fails the list stays
                        // empty, and an empty list makes RefreshSelectedWnds clear every window
                        // ID.
                        selectedWnds = ((System.Collections.IList)parameter).Cast<WindowInfo>().ToList();
                    }
                    catch
                    {
                    }

                    WndListViewModel.UpdateSelectedWindows(selectedWnds);
                });
            }
        }

        public ICommand ApplyBoundsType
        {
            get
            {
                return new RelayCommand((parameter) =>
                {
                    // Ignored during a rebuild, just as in UpdateSelectedWindows.
                    if (WndListViewModel.IsWindowsUpdating)
                    {
                        return;
                    }

                    var Device = (Tuple<string, List<WindowInfo>>)parameter;
                    string boundsType = Device.Item1;
                    var selectedWnds = Device.Item2;
                    WndListViewModel.ApplyBoundsType(boundsType, selectedWnds);
                });
            }
        }

        /// <summary>
        /// Stops only the window poller. The dispatcher's ShutdownStarted handler also calls it.
        /// </summary>
        public void Dispose()
        {
            WndListViewModel.Dispose();
        }

        public WindowListViewModel GetWndViewModel()
        {
            return WndListViewModel;
        }

        public DeviceListViewModel GetDevViewModel()
        {
            return DevListViewModel;
        }

        public ActionViewModel GetActViewModel()
        {
            return ActListViewModel;
        }

        /// <summary>
        /// Both message parameters are narrowed to int and passed to the launch coordinator; msg
        /// itself is not examined.
        /// </summary>
        public void ReceiveMessage(int msg, IntPtr w, IntPtr l)
        {
            ProcLaunchCoordinator.returnProcessID((int)w, (int)l);
        }

        private void Init()
        {
            WindowUtil.SetFilter(new List<string>() { "PELRAVELWindowExplorer", "Gaming OSD" });

            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            // Application.Current must exist, so constructing this view model outside a WPF
            // application throws here.
            Application.Current.Dispatcher.ShutdownStarted += new EventHandler(Dispatcher_ShutdownStarted);

            ProcLaunchCoordinator = new ProcessLaunchCoordinator();
            ProcLaunchCoordinator.OnProcLaunchDone += new ProcessLaunchCoordinator.dlg_ProcLaunchDown(ProcLaunchCoordinator_OnProcLaunchDone);
            ProcLaunchCoordinator.OnAllTaskDone += new EventHandler(ProcLaunchCoordinator_OnAllTaskDone);

            // The action model receives the display list before NorActionInfo is made current.
            ActListViewModel.RefreshDevList(DevListViewModel.DisplayDevList);
            ActListViewModel.ChangeActionInfo(ActListViewModel.NorActionInfo);
        }

        /// <summary>
        /// Ends an apply started by onApplyAction or onApplyScenarioAction.
        /// </summary>
        void ProcLaunchCoordinator_OnAllTaskDone(object sender, EventArgs e)
        {
            ActListViewModel.IsApplyAction = false;
            OnMoveWindowsCompleted?.Invoke();
        }

        private void onMoveWindowCmdInvoked(string deviceName, BoundsType type)
        {
            var selectedWnds = WndListViewModel.GetSelectedWindows();
            // A bounds type with no slots, or an empty selection, does nothing. Null entries in
            // the selection are dropped before moving.
            if (BoundsUtil.GetCount(type) == 0 || selectedWnds.Count == 0)
            {
                return;
            }

            var targetWndList = new List<WindowInfo>();
            foreach (var wnd in selectedWnds)
            {
                if (wnd != null)
                {
                    targetWndList.Add(wnd);
                }
            }

            // Completion is reported only when MoveWindows returns true.
            if (SecondScreenUtil.MoveWindows(targetWndList, type, deviceName))
            {
                OnMoveWindowsCompleted?.Invoke();
            }
        }

        /// <summary>
        /// Works like onMoveWindowCmdInvoked, except the display is first looked up by friendly
        /// name; an unknown name returns without moving anything.
        /// </summary>
        private void onMoveWindowCmdInvokedByFriendName(string friendlyName, BoundsType type)
        {
            var selectedWnds = WndListViewModel.GetSelectedWindows();
            if (BoundsUtil.GetCount(type) == 0 || selectedWnds.Count == 0)
            {
                return;
            }

            var targetWndList = new List<WindowInfo>();
            foreach (var wnd in selectedWnds)
            {
                if (wnd != null)
                {
                    targetWndList.Add(wnd);
                }
            }

            var dev = devListViewModel.GetDeviceByFriendlyName(friendlyName);
            if (dev == null)
            {
                return;
            }

            if (SecondScreenUtil.MoveWindows(targetWndList, type, dev.DeviceName))
            {
                OnMoveWindowsCompleted?.Invoke();
            }
        }

        private void onAddActionToList(string actionName)
        {
            // Empty names are ignored.
            if (actionName.Equals(string.Empty))
            {
                return;
            }

            ActListViewModel.AddNewAction(actionName);
        }
        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Blocks the thread raising the event for 500 ms before the device list is re-read.
            System.Threading.Thread.Sleep(500);

            // The order matters: the device list is refreshed first so that the action model
            // receives the new displays.
            DevListViewModel.RefreshListCommand.Execute(null);
            ActListViewModel.RefreshDevList(DevListViewModel.DisplayDevList);

            OnDevListRefreshed?.Invoke(null, null);
        }

        void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            Dispose();
        }

        private void onApplyAction(List<string> path)
        {
            // Without a current action the apply fails at once and IsApplyAction is reset.
            if (ActListViewModel.CurActionInfo == null)
            {
                LogHelper.Log("CurActionInfo null");
                ActListViewModel.IsApplyAction = false;
                OnApplyActionFailed?.Invoke();
                return;
            }

            // The action's display counts as connected when some DisplayDevList entry's
            // FriendlyName equals its Device.CloneName. Otherwise the action is retargeted to the
            // primary device in ActListViewModel.DevList, then to that list's first device, and
            // with neither available the apply fails. The fallback overwrites the saved action's
            // Device.
            if (devListViewModel.DisplayDevList.Where(d => d.FriendlyName.Equals(ActListViewModel.CurActionInfo.Device.CloneName)).Count() == 0)
            {
                var prim = ActListViewModel.DevList.Where(n => n.StateFlags.HasFlag(DisplayUtil.DisplayDeviceStateFlags.PrimaryDevice));
                if (prim != null && prim.Count() != 0)
                {
                    Console.WriteLine("LoadAct Find Primary device");
                    ActListViewModel.CurActionInfo.Device = prim.First();
                }
                else if (ActListViewModel.DevList.Count != 0)
                {
                    Console.WriteLine("LoadAct Find first device");
                    ActListViewModel.CurActionInfo.Device = ActListViewModel.DevList.First();
                }
                else
                {
                    ActListViewModel.IsApplyAction = false;
                    Console.WriteLine("Not find any device");
                    OnApplyActionFailed?.Invoke();
                    return;
                }
            }

            // Only enabled process entries are launched; disabled entries keep their paths but are
            // skipped.
            foreach (var proc in ActListViewModel.CurActionInfo.ProcessPath)
            {
                if (proc.Enabled)
                    path.Add(proc.ProcessPath);
            }

            // A single action is launched through the same dictionary form that scenarios use.
            var dictionary = new Dictionary<SplitWindowAction.ActionInfo, List<string>>()
            {
                {ActListViewModel.CurActionInfo,path }
            };
            // IsApplyAction stays true until ProcLaunchCoordinator_OnAllTaskDone clears it.
            ActListViewModel.IsApplyAction = true;

            LogHelper.Log("launch app");
            ProcLaunchCoordinator.Launch(dictionary);
        }

        private void onApplyScenarioAction(Dictionary<SplitWindowAction.ActionInfo, List<string>> dictionary)
        {
            // Unlike onApplyAction, there is no fallback display here. Actions whose display is
            // not connected are left out, and Launch is called even when none remain.
            var actDictionary = new Dictionary<SplitWindowAction.ActionInfo, List<string>>();
            foreach (var act in dictionary)
            {
                if (DevListViewModel.DisplayDevList.Where(d => d.FriendlyName.Equals(act.Key.Device.CloneName)).Count() > 0)
                {
                    actDictionary.Add(act.Key, act.Value);
                }
            }

            ActListViewModel.IsApplyAction = true;

            ProcLaunchCoordinator.Launch(actDictionary);

        }

        /// <summary>
        /// Called once per launched window, together with the action that produced it; the window
        /// is placed on the display chosen below.
        /// </summary>
        private void ProcLaunchCoordinator_OnProcLaunchDone(int id, IntPtr handle, SplitWindowAction.ActionInfo info)
        {
            BoundsType bound = BoundsUtil.GetType(info.ActionBound);
            // The names cross over: CloneName here holds the device's DeviceName, while friendlyName
            // holds its CloneName, which is compared against display friendly names.
            string CloneName = info.Device.DeviceName;
            string friendlyName = info.Device.CloneName;

            string SelectDevName = string.Empty;

            // An entry that matches both DeviceName and friendly name wins at once; otherwise the
            // last entry that matches either one is kept. For example, with DISPLAY1 'A' and
            // DISPLAY2 'B', and an action holding DeviceName DISPLAY2 and CloneName 'A', the first
            // entry matches by name and the second by device, so DISPLAY2 is chosen. If nothing
            // matches, SelectDevName stays empty.
            foreach (var dev in DevListViewModel.DisplayDevList)
            {
                if (dev.FriendlyName.Equals(friendlyName))
                {
                    SelectDevName = dev.DeviceName;
                }
                else if (dev.DeviceName.Equals(CloneName))
                {
                    SelectDevName = dev.DeviceName;
                }

                if (dev.DeviceName.Equals(CloneName) && dev.FriendlyName.Equals(friendlyName))
                {
                    SelectDevName = dev.DeviceName;
                    break;
                }
            }

            // The move is marshalled to the UI thread with a synchronous Invoke, so the
            // coordinator's callback waits until the window has been placed.
            Application.Current.Dispatcher.Invoke(() =>
            {
                SecondScreenUtil.MoveActionWindow(handle, bound, SelectDevName, id - 1);
            });
        }

        void fileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Writes the chosen file into the ProcessInfo captured by AddProcessPathCommand.
            var fileDialog = sender as OpenFileDialog;
            procInfo.ProcessPath = fileDialog.FileName;
        }
    }
}
