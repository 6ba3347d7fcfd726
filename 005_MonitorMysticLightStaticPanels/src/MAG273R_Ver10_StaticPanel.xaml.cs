/*
 * Connects the LED zone checkboxes of a monitor panel to the shared colour picker and pushes
 * picked colours into WindowViewModel. A tick on a zone or on the select-all box places and opens
 * the picker. Each colour it reports is written to LedNumColor and the gradient entries, and its
 * close event clears all ticks. The panel reacts only when the view model's CurrentDeviceVer
 * equals _mysticver, because every panel listens to the same picker. The picker's horizontal
 * offset shrinks as UIScaling grows.
 */
using MysticLightLibrary.Command;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace MonitorMysticLight.StaticPanels
{
    /// <summary>
    /// MAG273R_Ver10_StaticPanel.xaml 的互動邏輯
    /// </summary>
    public partial class MAG273R_Ver10_StaticPanel : UserControl,IStaticPanel
    {
        /// <summary>
        /// Filled from DataContext when the control loads; handlers that run before that return
        /// early or need it set.
        /// </summary>
        private WindowViewModel currentviewmodel;
        /// <summary>
        /// The box that opened the picker, so the close handler can undo its tick and hit-test
        /// block.
        /// </summary>
        private CheckBox mainCbColor;
        private ColorPickerControl ColorPicker;
        private double _colorpickerhorizontaloffset = -225;
        private PlacementMode _colorpickerplacement = PlacementMode.Bottom;
        private GradientColorDirection _colordirection = GradientColorDirection.LeftToRight;
        private NuvotonVer _mysticver = NuvotonVer.V10;
        private int _maxmizegradientcount = 8;
        private double _uiscaling = 1;

        public event RoutedEventHandler OnLogoLightSwitch;
        public event RoutedEventHandler OnPopupClosed;
        /// <summary>
        /// The stored -225 is divided by UI scaling, so a UIScaling of 1.5 moves the picker -150
        /// and a UIScaling of 1 leaves it at -225.
        /// </summary>
        public double ColorPickerHorizontalOffset { get => _colorpickerhorizontaloffset/_uiscaling; }
        public PlacementMode ColorPickerPlacement { get => _colorpickerplacement; }
        public GradientColorDirection ColorDirection { get => _colordirection; }
        public NuvotonVer MysticVer { get => _mysticver; }
        public int MaxmizeGradientCount { get => _maxmizegradientcount; }
        public double UIScaling { get => _uiscaling; set => _uiscaling = value; }

        public MAG273R_Ver10_StaticPanel()
        {
            InitializeComponent();
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += PickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPickerPopup_Closed;
        }

        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            // Select-all mode already owns the open picker, so ticks made on its behalf are
            // ignored here.
            if (currentviewmodel == null || currentviewmodel.ColorSelectAll)
                return;
            var vm = sender as CheckBox;
            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
            ColorPicker.OpenColorPicker(sender, e);
            mainCbColor = vm;
        }

        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            // Unticking any zone ends select-all mode and lets the user click the select-all box
            // again.
            if (currentviewmodel.ColorSelectAll)
            {
                currentviewmodel.ColorSelectAll = false;
                RbColorSelectAll.IsHitTestVisible = true;
            }
        }

        private void ColorPickerPopup_Closed(object sender, EventArgs e)
        {
            if (mainCbColor != null)
            {
                mainCbColor.IsHitTestVisible = true;
                mainCbColor.IsChecked = false;
            }

            // Clears the selection left from this pick; each untick also runs CbUnSelect_led.
            foreach (CheckBox item in ColorPanel.Children.OfType<CheckBox>())
            {
                if (item.IsChecked.Value)
                {
                    item.IsChecked = false;
                    item.IsHitTestVisible = true;
                    continue;
                }
            }

            // Raised only by the panel whose version matches the active device.
            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
                OnPopupClosed?.Invoke(sender, null);
        }

        private void PickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
            {
                // The picker sends the picked Color as the event sender.
                var color = (Color)sender;
                var brush = (SolidColorBrush)new BrushConverter().ConvertFromString(color.ToString());
                // Select-all writes the same brush to every LED and sets each gradient's start and
                // stop to one colour.
                if (currentviewmodel.ColorSelectAll)
                {
                    foreach (var item in currentviewmodel.LedNumColor)
                    {
                        item.Ledcolor = brush;
                    }
                    foreach (var item in currentviewmodel.LedGradientNumColor)
                    {
                        item.StartColor = color;
                        item.StopColor = color;
                    }
                    return;
                }
                foreach (CheckBox item in ColorPanel.Children.OfType<CheckBox>())
                {
                    if (item.IsChecked.Value)
                    {
                        // A zone's Tag is its 1-based number, so Tag "9" selects LedNumColor[8].
                        int num = Convert.ToInt32(item.Tag);
                        currentviewmodel.LedNumColor[num - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(color.ToString());
                        currentviewmodel.SetMultiGradientColor(num, color);
                    }
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            currentviewmodel = (WindowViewModel)this.DataContext;
        }

        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
                return;

            // Ticks all zones so any colour picked next applies to every zone.
            foreach (CheckBox item in ColorPanel.Children.OfType<CheckBox>())
            {
                if (item != null)
                    item.IsChecked = true;
            }

            var cb = sender as CheckBox;
            // Shows the last picked colour on the box, or red if the last colour is Transparent.
            if (ColorPicker.LastSelectedColor == Colors.Transparent)
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Red.ToString());
            else
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(ColorPicker.LastSelectedColor.ToString());

            if (currentviewmodel.CurrentDeviceVer == _mysticver)
            {
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
                ColorPicker.OpenColorPicker(sender, e);
                // Blocks clicks on the box until the picker closes, when ColorPickerPopup_Closed
                // unticks and re-enables it through mainCbColor.
                cb.IsHitTestVisible = false;
                mainCbColor = cb;
            }
        }
    }
}
