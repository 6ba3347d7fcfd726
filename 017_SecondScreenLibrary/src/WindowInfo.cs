/*
 * An open top-level window as the window list shows it: handle, title, icon, whether it is
 * selected and the region ID (1 and up; 0 for none) it got in the current layout.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace SecondScreenLibrary
{
    public class WindowInfo : INotifyPropertyChanged
    {
        private bool selected;
        private int id;

        public event PropertyChangedEventHandler PropertyChanged;

        public WindowInfo(IntPtr hwnd, string title)
        {
            Hwnd = hwnd;
            WindowTitle = title;
        }

        public IntPtr Hwnd { get; private set; }
        public string WindowTitle { get; private set; }
        /// <summary>
        /// Null until SetImg is called; SetImg raises the change under the literal name "bmpImg",
        /// so that string has to stay the same as this property's name for bindings to refresh.
        /// </summary>
        public BitmapImage bmpImg { get; private set; }

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                RaisePropertyChanged("Selected");
            }
        }

        /// <summary>
        /// Has no setter, so a binding can only read it; every change goes through SetID, which
        /// raises the notification that ClearID also relies on.
        /// </summary>
        public int ID
        {
            get { return id; }
        }

        /// <summary>
        /// Title and icon change through methods rather than setters, and each one raises
        /// PropertyChanged under the matching property name.
        /// </summary>
        public void SetTitle(string title)
        {
            WindowTitle = title;
            RaisePropertyChanged("WindowTitle");
        }

        public void SetImg(BitmapImage img)
        {
            bmpImg = img;
            RaisePropertyChanged("bmpImg");
        }

        public int GetID()
        {
            return id;
        }

        public void SetID(int newID)
        {
            id = newID;
            RaisePropertyChanged("ID");
        }

        /// <summary>
        /// Goes through SetID, so bound views see the region number drop to 0.
        /// </summary>
        public void ClearID()
        {
            SetID(0);
        }

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
