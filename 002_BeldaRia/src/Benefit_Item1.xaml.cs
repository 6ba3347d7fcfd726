using System.Windows;
using System.Windows.Controls;

namespace BeldaRia
{
    /// <summary>
    /// One benefit of registering, right to left (Arabic, Hebrew).
    /// </summary>
    public partial class Benefit_Item1 : UserControl
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(Benefit_Item1));

        public Benefit_Item1()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
