/*
 * Holds the popup's title, three content lines and the content font size for data binding. Each
 * setter raises PropertyChanged with the property's name, so bound controls refresh.
 */
using System.ComponentModel;
using System.Threading;

namespace OSDPopupHandler
{
    class OSDPopupViewModel : INotifyPropertyChanged
    {
        private string title = string.Empty,content1 = string.Empty, content2 = string.Empty, content3 = string.Empty;
        /// <summary>
        /// Overwritten in the constructor; the value depends on the current culture.
        /// </summary>
        double contentTextSize = 17;

        public OSDPopupViewModel()
        {
            // French UI text gets a smaller font, 15.5 instead of 17, most likely to fit longer
            // strings.
            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "fr")
            {
                ContentTextSize = 15.5;
            }
            
            else
            {
                ContentTextSize = 17;
            }
        }
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }
        public string Content1
        {
            get
            {
                return content1;
            }
            set
            {
                content1 = value;
                OnPropertyChanged("Content1");
            }
        }
        public string Content2
        {
            get
            {
                return content2;
            }
            set
            {
                content2 = value;
                OnPropertyChanged("Content2");
            }
        }
        public string Content3
        {
            get
            {
                return content3;
            }
            set
            {
                content3 = value;
                OnPropertyChanged("Content3");
            }
        }

        public double ContentTextSize
        {
            get
            {
                return contentTextSize;
            }
            set
            {
                contentTextSize = value;
                OnPropertyChanged("ContentTextSize");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copy-free null check: no event is raised when nothing is subscribed.
        /// </summary>
        void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
