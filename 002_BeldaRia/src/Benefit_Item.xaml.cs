using System.Windows;
using System.Windows.Controls;

namespace BeldaRia
{
    /// <summary>
    /// One benefit of registering, as a bullet and its text.
    /// </summary>
    public partial class Benefit_Item : UserControl
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(Benefit_Item));

        public Benefit_Item()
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
