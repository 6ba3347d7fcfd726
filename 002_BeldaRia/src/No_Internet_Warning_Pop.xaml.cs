using System.Windows;
using System.Windows.Controls;

namespace BeldaRia
{
    /// <summary>
    /// Tells that registering needs the internet; MainWindow shows it, OK hides it again.
    /// </summary>
    public partial class No_Internet_Warning_Pop : UserControl
    {
        public No_Internet_Warning_Pop()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
        }
    }
}
