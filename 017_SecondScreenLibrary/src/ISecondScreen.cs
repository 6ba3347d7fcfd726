using System;

namespace SecondScreenLibrary
{
    /// <summary>
    /// What the window-layout view model offers the window that hosts it.
    /// </summary>
    public interface ISecondScreen
    {
        WindowListViewModel GetWndViewModel();
        DeviceListViewModel GetDevViewModel();
        ActionViewModel GetActViewModel();

        /// <summary>
        /// Hands a window message to the view model: a launched program's process ID and window.
        /// </summary>
        void ReceiveMessage(int msg, IntPtr w, IntPtr l);
    }
}
