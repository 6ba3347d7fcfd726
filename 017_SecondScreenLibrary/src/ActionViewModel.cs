/*
 * Holds the state behind the layout screen: the monitor list shown to the user, the saved layouts,
 * a built-in "Normal" layout and the layout being edited. RefreshDevList rebuilds DevList on the
 * UI thread from a supplied monitor list. It then re-points the Device of every layout at the
 * matching new entry, or keeps a missing monitor in the list marked as absent. LoadActionList and
 * AddNewAction fill ActionList and bind each layout to an entry of DevList; AddNewAction copies
 * its first entry, so DevList must be filled before it runs. Property setters raise
 * PropertyChanged for WPF bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using GamingOSDLiteLibrary.Display;

namespace SecondScreenLibrary
{
    using SplitWindowAction;

    public class ActionViewModel : INotifyPropertyChanged
    {
        #region Properties
        private bool isApplyAction = false;

        public bool IsApplyAction
        {
            get { return isApplyAction; }
            set
            {
                isApplyAction = value;
                RaisePropertyChanged("IsApplyAction");
            }
        }

        /// <summary>
        /// Monitors as shown to the user: FriendlyName holds the short display name and CloneName
        /// the full name it was cut from; rebuilt only by UpdateDeviceList.
        /// </summary>
        private ObservableCollection<DeviceInfo> devList = new ObservableCollection<DeviceInfo>();
        public ObservableCollection<DeviceInfo> DevList
        {
            get { return devList; }
        }

        private int actionSelectedIndex = 0;
        public int ActionSelectedIndex
        {
            get { return actionSelectedIndex; }
            set
            {
                actionSelectedIndex = value;
                RaisePropertyChanged("ActionSelectedIndex");
            }
        }

        /// <summary>
        /// Turned on once ActionList holds at least one layout; nothing in this class turns it off
        /// again.
        /// </summary>
        private bool actionFunEnabled = false;
        public bool ActionFunEnabled
        {
            get { return actionFunEnabled; }
            set
            {
                actionFunEnabled = value;
                RaisePropertyChanged("ActionFunEnabled");
            }
        }

        private ObservableCollection<ActionInfo> actionList = new ObservableCollection<ActionInfo>();
        public ObservableCollection<ActionInfo> ActionList
        {
            get { return actionList; }
        }

        private ActionInfo curActionInfo = null;
        public ActionInfo CurActionInfo
        {
            get { return curActionInfo; }
            set
            {
                curActionInfo = value;
                RaisePropertyChanged("CurActionInfo");
            }
        }

        /// <summary>
        /// Built-in layout with five empty program slots numbered "1" to "5"; it is not in
        /// ActionList, but its Device is still re-resolved on every device refresh.
        /// </summary>
        private ActionInfo norActionInfo = new ActionInfo()
        {
            ActionName = "Normal",
            ProcessPath = new List<ProcessInfo>()
            {
                new ProcessInfo(string.Empty, "1", false),
                new ProcessInfo(string.Empty, "2", false),
                new ProcessInfo(string.Empty, "3", false),
                new ProcessInfo(string.Empty, "4", false),
                new ProcessInfo(string.Empty, "5", false)
            }
        };
        public ActionInfo NorActionInfo
        {
            get { return norActionInfo; }
            set
            {
                norActionInfo = value;
                RaisePropertyChanged("NorActionInfo");
            }
        }
        #endregion
        #region private for Device List binding
        /// <summary>
        /// Holds the current layout's device while devList is cleared and rebuilt, so the selection
        /// can be put back afterwards.
        /// </summary>
        private DeviceInfo tempDeviceInfo = null;
        #endregion
        #region private for Process List binding
        /// <summary>
        /// Lock shared with WPF so actionList may be changed off the UI thread; devList has no such
        /// lock and is changed only inside Dispatcher.Invoke.
        /// </summary>
        private object LockActionObj = new object();
        #endregion

        #region Method
        public ActionViewModel()
        {
            // Provides the ability of cross thread use for the list. 
            BindingOperations.EnableCollectionSynchronization(actionList, LockActionObj);            
        }

        /// <summary>
        /// Does nothing when a layout with the same name already exists.
        /// </summary>
        public void AddNewAction(string actionName)
        {
            // add new action to layout mode
            CreateNewAction(actionName);
        }

        /// <summary>
        /// Blocks until the UI thread has rebuilt the list, because devList is bound to the view
        /// and is not synchronized.
        /// </summary>
        public void RefreshDevList(ObservableCollection<DeviceInfo> devlist)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                UpdateDeviceList(devlist);
            });
            return;
        }

        private void UpdateDeviceList(ObservableCollection<DeviceInfo> displayDevs)
        {
            // Remember the selection before Clear, because the rebuild replaces every DeviceInfo
            // instance.
            if (CurActionInfo != null && CurActionInfo.Device != null)
            {
                // keep 
                tempDeviceInfo = CurActionInfo.Device;
            }
            if (devList != null && devList.Count > 0)
            {
                devList.Clear();
            }
            
            if (displayDevs == null)
            {
                return;
            }

            string showdevname=string.Empty;
            string fullname = string.Empty;
            // Each source device is copied rather than reused, so the copy can carry a shorter
            // display name while CloneName keeps the full one.
            foreach (DeviceInfo devInfo in displayDevs)
            {
                //original friendlyname
                fullname = devInfo.FriendlyName;

                // A name with "Internal" after its first character shows as just "Internal". Any
                // other name shows the text before the first " | ", so "Panel A | extra" becomes
                // "Panel A"; a name without the separator is kept whole.
                if (devInfo.FriendlyName.IndexOf("Internal") > 0)
                {
                    showdevname = "Internal";
                }
                else
                {
                    showdevname = devInfo.FriendlyName.Split(new string[] { " | " }, StringSplitOptions.None)[0];
                }

                DeviceInfo dev = new DeviceInfo(devInfo.DeviceName,
                                                        devInfo.DeviceString,
                                                        devInfo.DeviceID,
                                                        devInfo.DeviceKey,
                                                        devInfo.StateFlags,
                                                        showdevname)
                {
                    CloneName = fullname
                };
                    
                devList.Add(dev);
            }
            // Puts the old device object back on the current layout; UpdateActionDevice below then
            // swaps it for the matching new entry.
            if (tempDeviceInfo != null)
            {
                CurActionInfo.Device = tempDeviceInfo;
                tempDeviceInfo = null;
            }
            // Re-resolves the Normal layout and every saved layout, which needs each of them to
            // have a non-null Device.
            if (CurActionInfo != null && CurActionInfo.Device != null)
            {
                UpdateActionDevice(NorActionInfo);
                foreach (ActionInfo actInfo in ActionList)
                {
                    UpdateActionDevice(actInfo);
                }
            }
        }

        /// <summary>
        /// Matches on the short FriendlyName. A found entry replaces the layout's device, so the
        /// layout holds the same object as the list item. An unfound device is flagged IsExist =
        /// false and appended, so the layout still shows its monitor while that monitor is
        /// disconnected.
        /// </summary>
        private void UpdateActionDevice(ActionInfo actInfo)
        {
            var temp = devList.Where(dev => dev.FriendlyName.Equals(actInfo.Device.FriendlyName));
            if (temp.Count() == 0)
            {
                actInfo.Device.IsExist = false;
                devList.Add(actInfo.Device);
            }
            else
            {
                actInfo.Device = temp.First();
            }
        }

        public void ChangeActionInfo(ActionInfo actInfo)
        {
            CurActionInfo = actInfo;
        }

        /// <summary>
        /// Appends the given layouts without clearing ActionList first; a null list is ignored.
        /// </summary>
        public void LoadActionList(ObservableCollection<ActionInfo> actList)
        {
            if (actList == null)
            {
                return;
            }

            // bind device object
            foreach (ActionInfo act in actList)
            {
                try
                {
                    // First choice is a monitor with the same full name (CloneName), then the
                    // primary monitor, then the first entry of DevList. With DevList empty, the
                    // layout keeps its saved device.
                    var temp = DevList.Where(n => n.CloneName.Equals(act.Device.CloneName));
                    if (temp != null && temp.Count() != 0)
                    {
                        System.Console.WriteLine("LoadAct Find same device");
                        act.Device = temp.First();
                    }
                    else
                    {
                        var primary = DevList.Where(n => n.StateFlags.HasFlag(DisplayUtil.DisplayDeviceStateFlags.PrimaryDevice));

                        if (primary != null && primary.Count() != 0)
                        {
                            System.Console.WriteLine("LoadAct Find Primary device");
                            act.Device = primary.First();
                        }
                        else if(DevList.Count != 0)
                        {
                            System.Console.WriteLine("LoadAct Find first device");
                            act.Device = DevList.First();
                        }
                    }
                }
                catch { }
                // Any failure in the lookup above, such as a layout with no Device, is swallowed,
                // and the layout is still added.
                actionList.Add(act);
            }
            if (ActionList.Count > 0)
            {
                ActionFunEnabled = true;
            }
        }

        private void CreateNewAction(string actionName)
        {
            ActionInfo actInfo = new ActionInfo();
            // The name match is exact and case-sensitive; a duplicate name makes the call do
            // nothing.
            if (ActionList.Where(f => f.ActionName.Equals(actionName)).Count() == 0)
            {
                actInfo.ActionName = actionName;
                actInfo.ProcessPath = new List<ProcessInfo>()
                {
                    new ProcessInfo(string.Empty, "1", false),
                    new ProcessInfo(string.Empty, "2", false),
                    new ProcessInfo(string.Empty, "3", false),
                    new ProcessInfo(string.Empty, "4", false),
                    new ProcessInfo(string.Empty, "5", false)
                };

                actInfo.ActionBound = BoundsType.Single.ToString();
                // Starts on a separate copy of the first monitor in DevList, so DevList must hold
                // at least one entry.
                actInfo.Device = new DeviceInfo(DevList[0].DeviceName, 
                                                    DevList[0].DeviceString, 
                                                    DevList[0].DeviceID, 
                                                    DevList[0].DeviceKey, 
                                                    DevList[0].StateFlags, 
                                                    DevList[0].FriendlyName)
                {
                    CloneName = DevList[0].CloneName
                }; 

                ActionList.Add(actInfo);

                // Makes the new layout current and selects it at the last index of ActionList.
                ChangeActionInfo(actInfo);
                ActionFunEnabled = true;


                if (ActionList.Count != 0)
                {
                    ActionSelectedIndex = ActionList.Count - 1;
                }
            }
        }
        #endregion
        #region Property changed event handler

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }
        #endregion
    }
}
