/*
 * Picks an LED colour with red, green and blue sliders. Every change is reported through
 * OnChangeColor, with the colour itself as the sender, so the LEDs preview it. Apply sets
 * ApplySetting and closes the popup or menu the picker sits in; closing it any other way leaves
 * ApplySetting false, and the owner then reverts the preview.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace MonitorMysticLight
{
    public partial class ColorPicker : UserControl
    {
        private bool repositioning;

        public event EventHandler OnChangeColor;

        public ColorPicker()
        {
            InitializeComponent();
        }

        public Color CustomColor { get; set; } = Colors.Red;

        public bool ApplySetting { get; set; }

        /// <summary>
        /// Moves the sliders to CustomColor without reporting a change.
        /// </summary>
        public void Reposition()
        {
            repositioning = true;
            SliderR.Value = CustomColor.R;
            SliderG.Value = CustomColor.G;
            SliderB.Value = CustomColor.B;
            Preview.Fill = new SolidColorBrush(CustomColor);
            repositioning = false;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (repositioning || SliderR == null || SliderG == null || SliderB == null)
                return;

            CustomColor = Color.FromRgb((byte)SliderR.Value, (byte)SliderG.Value, (byte)SliderB.Value);
            Preview.Fill = new SolidColorBrush(CustomColor);
            OnChangeColor?.Invoke(CustomColor, EventArgs.Empty);
        }

        private void ApplyButton_Click(object sender, RoutedEventArgs e)
        {
            ApplySetting = true;
            for (DependencyObject parent = this; parent != null; parent = LogicalTreeHelper.GetParent(parent) ?? VisualTreeHelper.GetParent(parent))
            {
                if (parent is Popup popup)
                {
                    popup.IsOpen = false;
                    return;
                }
                if (parent is ContextMenu menu)
                {
                    menu.IsOpen = false;
                    return;
                }
            }
        }
    }
}

namespace MonitorMysticLight.Static
{
    /// <summary>
    /// The colour picker as the V3 panel names it.
    /// </summary>
    public class ColorPicker : MonitorMysticLight.ColorPicker
    {
    }
}
