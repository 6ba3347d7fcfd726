/*
 * Keeps a bindable list of open windows and the ordered selection used for split layouts. A
 * PollingTask checks whether window handles or titles changed. Only when they did are windows
 * re-enumerated with icons and merged into WindowInfoList on the UI thread, reusing the existing
 * WindowInfo objects. Each selected window carries a slot ID from 1 to the current bounds type's
 * count, and RefreshSelectedWnds keeps valid IDs, clears stale ones and hands free slots to
 * unnumbered windows. Every list change runs under LockWndListsObj and sets IsWindowsUpdating,
 * which callers check to skip selection updates during a rebuild.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace SecondScreenLibrary
{
    public class WindowListViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        //Polling window list and update the object list.
        const int POLLING_PERIOD_MILLI_SECONDS = 3000; //Polling window list period in millisecond.

        /// <summary>
        /// Read by SecondScreenViewModel's selection commands; it is true only while a locked list
        /// operation is running.
        /// </summary>
        bool isWindowListUpdating = false;

        /// <summary>
        /// RefreshSelectedWnds replaces this with the caller's list rather than copying it, so
        /// GetSelectedWindows returns that same list object.
        /// </summary>
        List<WindowInfo> SelectedWndList = new List<WindowInfo>();
        ObservableCollection<WindowInfo> windowInfoList = new ObservableCollection<WindowInfo>();
        ObservableCollection<string> boundsTypeList = new ObservableCollection<string>();
        /// <summary>
        /// Snapshot of the last merged window list, keyed by handle. IsListChanged compares new
        /// enumerations against it, and UpdateWindowList uses it to reuse existing objects.
        /// </summary>
        Dictionary<IntPtr, WindowInfo> LastWndDictionary = new Dictionary<IntPtr, WindowInfo>();
        PollingTask WindowListUpdatePolling = new PollingTask(POLLING_PERIOD_MILLI_SECONDS);

        /// <summary>
        /// Name of the active BoundsType; every slot count is derived by parsing it back through
        /// BoundsUtil.GetType.
        /// </summary>
        string CurBoundsType = string.Empty;

        /// <summary>
        /// LockSelectedWndsObj guards the selection refresh, LockWndListsObj serialises every list
        /// operation, LockWindowObj is the collection's binding synchronization lock, and
        /// LockWindowUpdating guards the updating flag.
        /// </summary>
        private object LockSelectedWndsObj = new object();
        private object LockWndListsObj = new object();
        private object LockWindowObj = new object();
        private object LockWindowUpdating = new object();

        public WindowListViewModel()
        {
            // Registers LockWindowObj as the lock that WPF binding uses for windowInfoList, before
            // Init fills the list.
            BindingOperations.EnableCollectionSynchronization(this.windowInfoList, LockWindowObj);
            Init();
        }

        public ObservableCollection<WindowInfo> WindowInfoList { get { return windowInfoList; } }
        public ObservableCollection<string> BoundsTypeList { get { return boundsTypeList; } }

        public bool IsWindowsUpdating { get { return isWindowListUpdating; } }

        /// <summary>
        /// Apply bounds type change.
        /// </summary>
        /// <param name="boundsType"></param>
        /// <param name="selectedWnds"></param>
        public void ApplyBoundsType(string boundsType, List<WindowInfo> selectedWnds)
        {
            lock (LockWndListsObj)
            {
                CurBoundsType = boundsType;
                OnWindowListUpdatingBegin();
                // The count comes from the new CurBoundsType set just above.
                int boundsCount = GetBoundsCount();

                int wndCount = selectedWnds == null ? 0 : selectedWnds.Count;
                if (wndCount > 0)
                {
                    // With a two-slot type and three selected windows holding IDs 1, 2 and 3, the
                    // first branch drops the window with ID 3. With two windows holding IDs 1 and
                    // 3, the second branch clears ID 3 and gives that window slot 2. When the
                    // selection already fits, IDs are left as they are.
                    int maxWindowID = GetMaxWindowID(selectedWnds);

                    //If selected window number is larger than bounds count, remove windows in the selected window list that has larger ID than bounds count.
                    if (wndCount > boundsCount)
                    {
                        RemoveSelectedWindows(boundsCount, selectedWnds);
                        RefreshSelectedWnds(selectedWnds);
                    }
                    else if (maxWindowID > boundsCount) //maxWindowID > 0 means that some windows have been assgined with ID in previous bounds type.
                    {
                        //Clear the ID of selected window that has larger ID than bounds count.
                        //and re-number the ungrouped selected windows besed on current bounds count.
                        RefreshSelectedWnds(selectedWnds);
                    }
                }

                OnWindowListUpdatingEnd();
            }
        }

        /// <summary>
        /// Update selected window status.
        /// This function is used when a selected window is activated.
        /// </summary>
        /// <param name="selectedWnds"></param>
        public void UpdateSelectedWindows(List<WindowInfo> selectedWnds)
        {
            lock (LockWndListsObj)
            {
                OnWindowListUpdatingBegin();

                int boundsCount = GetBoundsCount();
                // A zero-slot type deselects everything, and the refresh below then clears every
                // window's ID because the list is empty.
                if (boundsCount <= 0)
                {
                    //From enabled to None-setting mode.
                    ClearSelectedWindows(selectedWnds);
                }
                else if (selectedWnds.Count > boundsCount)
                {
                    //Selected window over bounds, unselect last second windows.
                    RemoveSelectedWindow(selectedWnds, selectedWnds.Count - 2);
                }

                RefreshSelectedWnds(selectedWnds);

                OnWindowListUpdatingEnd();
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, and later refreshes may replace it with
        /// another list.
        /// </summary>
        public List<WindowInfo> GetSelectedWindows()
        {
            return SelectedWndList;
        }

        public void Dispose()
        {
            WindowListUpdatePolling.OnHandleTask -= WindowListUpdatePolling_OnHandleTask;
            WindowListUpdatePolling.Close();
        }

        private void Init()
        {
            // Bounds are set up first so the first merge numbers selections against a valid
            // CurBoundsType. The list is filled once, synchronously, before polling starts.
            InitBounds();
            RefreshWindowList();
            WindowListUpdatePolling.OnHandleTask += WindowListUpdatePolling_OnHandleTask;
            WindowListUpdatePolling.Start();
        }

        private void InitBounds()
        {
            foreach (var bound in Enum.GetValues(typeof(BoundsType)))
            {
                // The enum's default value is skipped and never offered; the first remaining value
                // in enum order becomes the initial CurBoundsType.
                if ((BoundsType)bound == default(BoundsType))
                {
                    continue;
                }
                //Get the first string and set it to current bounds type.
                if (string.IsNullOrEmpty(CurBoundsType))
                {
                    CurBoundsType = bound.ToString();
                }

                boundsTypeList.Add(bound.ToString());
            }
        }

        private int GetBoundsCount()
        {
            return BoundsUtil.GetCount(BoundsUtil.GetType(CurBoundsType));
        }

        private List<WindowInfo> GetWindowList()
        {
            List<WindowInfo> wndList = WindowUtil.GetWindowList();
            foreach (var wnd in wndList)
            {
                // Prefers the large icon and falls back to the normal one, so the stored image may
                // still be null.
                BitmapImage bigImg = WindowIcon.GetWindowBigIcon(wnd.Hwnd);

                if (bigImg == null)
                {
                    bigImg = WindowIcon.GetWindowIcon(wnd.Hwnd);
                }
                wnd.SetImg(bigImg);
            }
            return wndList;
        }

        private int GetMaxWindowID(List<WindowInfo> wndList)
        {
            // Returns 0 for an empty list or when no window has an ID.
            int maxWindowID = 0;
            foreach (var wnd in wndList)
            {
                if (wnd.GetID() > maxWindowID)
                {
                    maxWindowID = wnd.GetID();
                }
            }

            return maxWindowID;
        }

        /// <summary>
        /// Compare dictionary and window list to see if window list changed.
        /// Track window creation and destroy.
        /// </summary>
        /// <returns></returns>
        private bool IsListChanged()
        {
            // A different count, an unknown handle or a changed title counts as a change. Icons
            // are not fetched here, so an icon change alone is not detected.
            var latestWndList = WindowUtil.GetWindowList();
            if (LastWndDictionary.Count != latestWndList.Count)
            {
                return true;
            }
            //Check if any window handle is different or new title found.
            foreach (var wnd in latestWndList)
            {
                WindowInfo foundWnd;
                if (!LastWndDictionary.TryGetValue(wnd.Hwnd, out foundWnd))
                {
                    return true;
                }

                if (wnd.WindowTitle != foundWnd.WindowTitle)
                {
                    return true;
                }
            }

            return false;
        }

        private void UpdateLastWindowDictionary()
        {
            //Current whndow list is copied into dictionary;
            LastWndDictionary.Clear();
            // Built from windowInfoList after the merge; when a handle appears twice, the first
            // entry is kept.
            foreach (var wnd in windowInfoList)
            {
                WindowInfo foundWnd;
                if (!LastWndDictionary.TryGetValue(wnd.Hwnd, out foundWnd))
                {
                    LastWndDictionary.Add(wnd.Hwnd, wnd);
                }
            }
        }

        private bool FindWindow(Dictionary<IntPtr, WindowInfo> wndDictionary, IntPtr hwnd, out WindowInfo wndInfo)
        {
            wndInfo = null;
            // A null dictionary or a failed lookup yields false, with wndInfo left null.
            if (wndDictionary == null)
            {
                return false;
            }

            try
            {
                if (wndDictionary.TryGetValue(hwnd, out wndInfo))
                {
                    return true;
                }
            }
            catch { }

            return false;
        }

        private void RefreshWindowList()
        {
            // Any failure, including a missing Application, is swallowed, and the list keeps its
            // previous contents.
            try
            {
                //Get window list may access SendMessage API, cannot run it on main thread.
                List<WindowInfo> wndList = GetWindowList();

                // Invoke is synchronous, so the caller waits until the UI thread has merged the
                // list.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    UpdateWindowList(wndList);
                }));
            }
            catch { }
        }

        /// <summary>
        /// Update window list if found any window created or destroyed.
        /// It doesn't update selected window status.
        /// It also clean up selected window status objects.
        /// </summary>
        /// <param name="updatedWndList"></param>
        private void UpdateWindowList(List<WindowInfo> updatedWndList)
        {
            lock (LockWndListsObj)
            {
                OnWindowListUpdatingBegin();

                //Update window list
                var currWindows = new Dictionary<IntPtr, WindowInfo>();
                var unavailableWindowIDs = new List<WindowInfo>();
                foreach (WindowInfo wnd in updatedWndList)
                {
                    WindowInfo foundWnd;
                    // Known handles keep their existing WindowInfo, so selection state and IDs
                    // survive; only the title is updated in place.
                    if (FindWindow(LastWndDictionary, wnd.Hwnd, out foundWnd))
                    {
                        if (foundWnd.WindowTitle != wnd.WindowTitle)
                        {
                            foundWnd.SetTitle(wnd.WindowTitle);
                        }
                    }
                    else
                    {
                        // A new window gets a fresh WindowInfo that copies the handle, title and
                        // icon, rather than the enumerated object itself.
                        foundWnd = new WindowInfo(wnd.Hwnd, wnd.WindowTitle);
                        foundWnd.SetImg(wnd.bmpImg);
                        windowInfoList.Add(foundWnd);
                    }

                    //Update current window dictionary.
                    if (!currWindows.ContainsKey(foundWnd.Hwnd))
                    {
                        currWindows.Add(foundWnd.Hwnd, foundWnd);
                    }
                }

                //Find unavailable window IDs
                for (int index = 0; index < windowInfoList.Count; index++)
                {
                    if (!currWindows.ContainsKey(windowInfoList[index].Hwnd))
                    {
                        unavailableWindowIDs.Add(windowInfoList[index]);
                    }
                }

                //Remove unavailable windows.
                foreach (var wnd in unavailableWindowIDs)
                {
                    windowInfoList.Remove(wnd);
                }

                //Update selected window status.
                RefreshSelectedWnds(SelectedWndList.FindAll(wnd => currWindows.ContainsKey(wnd.Hwnd)));

                //Update last window dictionary.
                UpdateLastWindowDictionary();

                OnWindowListUpdatingEnd();
            }
        }

        /// <summary>
        /// Update current selected windows status.
        /// Clean up unavailable selected window.
        /// Assign windows ID.
        /// </summary>
        /// <param name="selectedWnds"></param>
        private void RefreshSelectedWnds(List<WindowInfo> selectedWnds)
        {
            lock (LockSelectedWndsObj)
            {
                // The caller's list becomes the stored selection. The order matters: valid IDs are
                // gathered, then every window in windowInfoList with an ID not held by that same
                // handle loses it, and only then are free slots handed out.
                SelectedWndList = selectedWnds;
                var wndIdDictionary = CreateWndIdDictionary(SelectedWndList);
                ClearNotAvailableWindowIDs(wndIdDictionary);
                AssignWindowIds(SelectedWndList, wndIdDictionary);
            }
        }

        /// <summary>
        /// Clear all of selected window objects in selected window list.
        /// Used in none-setting mode.
        /// </summary>
        /// <param name="wndList"></param>
        private void ClearSelectedWindows(List<WindowInfo> wndList)
        {
            try
            {
                // Failures, such as a null list, are swallowed.
                foreach (var wnd in wndList)
                {
                    wnd.Selected = false;
                }
                wndList.Clear();
            }
            catch { }
        }

        /// <summary>
        /// Remove unavailable selected window from selected window list.
        /// </summary>
        /// <param name="selectedWndList"></param>
        /// <param name="index"></param>
        private void RemoveSelectedWindow(List<WindowInfo> selectedWndList, int index)
        {
            if (selectedWndList == null || index < 0)
            {
                return;
            }

            try
            {
                // An out-of-range index throws and is swallowed, leaving the list unchanged.
                selectedWndList[index].Selected = false;
                selectedWndList.RemoveAt(index);
            }
            catch { }
        }

        /// <summary>
        /// If selected window number is larger than bounds count, remove windows in the selected window list that has larger ID than bounds count.
        /// </summary>
        /// <param name="boundsCount"></param>
        /// <param name="selectedWndList"></param>
        private void RemoveSelectedWindows(int boundsCount, List<WindowInfo> selectedWndList)
        {
            if (selectedWndList == null)
            {
                return;
            }

            try
            {
                int originSize = selectedWndList.Count;
                int currSize = selectedWndList.Count;
                // Walks backwards from the last entry so RemoveAt does not shift entries still to
                // be visited, and stops as soon as the size equals boundsCount. Windows with ID 0
                // or an in-range ID are kept, so the list can stay longer than boundsCount.
                for (int index = 1; index <= originSize; index++)
                {
                    int wndIndex = originSize - index;
                    if (selectedWndList[wndIndex].GetID() > boundsCount)
                    {
                        selectedWndList[wndIndex].Selected = false;
                        selectedWndList.RemoveAt(wndIndex);
                        currSize--;
                    }

                    if (currSize == boundsCount)
                    {
                        break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Create selected window ID dictionary table.
        /// </summary>
        /// <param name="selectedWndList"></param>
        /// <returns></returns>
        private Dictionary<int, WindowInfo> CreateWndIdDictionary(List<WindowInfo> selectedWndList)
        {
            Dictionary<int, WindowInfo> wndIdDictionary = new Dictionary<int, WindowInfo>();
            int boundsCount = BoundsUtil.GetCount(BoundsUtil.GetType(CurBoundsType));
            foreach (var wnd in selectedWndList)
            {
                int ID = wnd.GetID();
                // Only IDs from 1 to boundsCount are kept, and when two selected windows share an
                // ID, the first in list order keeps it.
                if (ID > 0 && ID <= boundsCount && !wndIdDictionary.ContainsKey(ID))
                {
                    wndIdDictionary.Add(ID, wnd);
                }
            }

            return wndIdDictionary;
        }

        /// <summary>
        /// Clean up unavailable window ID in window list.
        /// </summary>
        /// <param name="wndIdDictionary"></param>
        private void ClearNotAvailableWindowIDs(Dictionary<int, WindowInfo> wndIdDictionary)
        {
            foreach (var wnd in windowInfoList)
            {
                int curWndID = wnd.GetID();
                if (curWndID > 0)
                {
                    WindowInfo foundWnd;
                    // Clears the ID of every listed window whose slot is missing from the
                    // dictionary or is claimed there by a different handle. This also strips IDs
                    // from windows that are no longer selected.
                    if (!wndIdDictionary.ContainsKey(curWndID) ||
                        !wndIdDictionary.TryGetValue(curWndID, out foundWnd) ||
                        wnd.Hwnd != foundWnd.Hwnd)
                    {
                        wnd.ClearID();
                    }
                }
            }
        }

        /// <summary>
        /// Set new window ID for selected window.
        /// </summary>
        /// <param name="selectedWndList"></param>
        /// <param name="wndIdDictionary"></param>
        private void AssignWindowIds(List<WindowInfo> selectedWndList, Dictionary<int, WindowInfo> wndIdDictionary)
        {
            int boundsCount = BoundsUtil.GetCount(BoundsUtil.GetType(CurBoundsType));
            // Free slots are filled in ascending order, each going to the first selected window
            // without an ID. For example, with three slots, dictionary {2: A} and selection [A, B,
            // C] where B and C have no ID, B gets 1 and C gets 3. Windows left over when slots run
            // out stay at 0.
            for (int boundID = 1; boundID <= boundsCount; boundID++)
            {
                if (!wndIdDictionary.ContainsKey(boundID))
                {
                    foreach (var selectedWnd in selectedWndList)
                    {
                        int curWndID = selectedWnd.GetID();
                        if (curWndID == 0)
                        {
                            selectedWnd.SetID(boundID);
                            break;
                        }
                    }
                }
            }
        }

        private void OnWindowListUpdatingBegin()
        {
            lock (LockWindowUpdating)
            {
                isWindowListUpdating = true;
            }
        }

        private void OnWindowListUpdatingEnd()
        {
            lock (LockWindowUpdating)
            {
                isWindowListUpdating = false;
            }
        }

        void WindowListUpdatePolling_OnHandleTask()
        {
            // Skips the icon enumeration and the UI-thread merge unless IsListChanged reports a
            // difference.
            if (!IsListChanged())
            {
                return;
            }

            RefreshWindowList();
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
