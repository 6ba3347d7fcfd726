/*
 * Lets the user colour a monitor's LED zones and writes the chosen colours into the shared
 * WindowViewModel. Ticking a zone checkbox or the select-all box opens the picker from
 * ColorPickerControl.GetInstance. Each colour change then goes through PickerColorChanged into
 * LedNumColor and the gradient entries, and closing the picker unticks every box. Every panel
 * built subscribes to the same picker events, so the picker handlers act only when the view
 * model's CurrentDeviceVer equals _mysticver. The view model is read from DataContext on Loaded,
 * and until then currentviewmodel is null.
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
    /// MAG272R_Ver5_StaticPanel.xaml 的互動邏輯
    /// </summary>
    public partial class MAG272R_Ver5_StaticPanel : UserControl,IStaticPanel
    {
        /// <summary>
        /// Set in UserControl_Loaded; CbSelect_led and RbColorSelectAll_Checked return early while
        /// it is still null.
        /// </summary>
        private WindowViewModel currentviewmodel;
        /// <summary>
        /// The checkbox whose tick opened the picker, kept so ColorPickerPopup_Closed can re-enable
        /// and untick it.
        /// </summary>
        private CheckBox mainCbColor;
        private ColorPickerControl ColorPicker;
        private double _colorpickerhorizontaloffset = 0;
        private PlacementMode _colorpickerplacement = PlacementMode.Bottom;
        private GradientColorDirection _colordirection;
        /// <summary>
        /// Compared with CurrentDeviceVer so this panel ignores picker events meant for another
        /// device version.
        /// </summary>
        private NuvotonVer _mysticver = NuvotonVer.V5;
        private int _maxmizegradientcount = 11;
        private double _uiscaling = 1;

        public event RoutedEventHandler OnLogoLightSwitch;
        public event RoutedEventHandler OnPopupClosed;
        public double ColorPickerHorizontalOffset { get => _colorpickerhorizontaloffset; }
        public PlacementMode ColorPickerPlacement { get => _colorpickerplacement; }
        public GradientColorDirection ColorDirection { get => _colordirection; }
        public NuvotonVer MysticVer { get => _mysticver;}
        public int MaxmizeGradientCount { get => _maxmizegradientcount; }
        public double UIScaling { get => _uiscaling; set => _uiscaling = value; }

        public MAG272R_Ver5_StaticPanel()
        {
            InitializeComponent();
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += PickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPickerPopup_Closed;
        }

        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            // While select-all is on, a zone tick does not open the picker, so the ticks made by
            // RbColorSelectAll_Checked do not each open it again.
            if (currentviewmodel == null || currentviewmodel.ColorSelectAll)
                return;
            var vm = sender as CheckBox;
            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
            ColorPicker.OpenColorPicker(sender, e);
            mainCbColor = vm;
        }

        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            // Runs when ColorPickerPopup_Closed unticks the zones; the first untick after a
            // select-all clears ColorSelectAll and makes RbColorSelectAll clickable again.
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

            // Unticks every zone that is still ticked so the next pick starts with nothing
            // selected; each untick runs CbUnSelect_led.
            foreach (CheckBox item in ColorPanel.Children.OfType<CheckBox>())
            {
                if (item.IsChecked.Value)
                {
                    item.IsChecked = false;
                    item.IsHitTestVisible = true;
                    continue;
                }
            }

            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
                OnPopupClosed?.Invoke(sender, null);
        }

        private void PickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
            {
                var color = (Color)sender;
                // Color.ToString gives the #AARRGGBB text that BrushConverter parses back, so
                // Colors.Red becomes "#FFFF0000" and then a red SolidColorBrush.
                var brush = (SolidColorBrush)new BrushConverter().ConvertFromString(color.ToString());
                // In select-all mode every LED shares this one brush, and each gradient gets equal
                // start and stop colours, so it shows a flat colour.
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
                // Otherwise only the ticked zones change; Tag is the 1-based zone number, so Tag
                // "3" writes LedNumColor[2] and passes 3 to SetMultiGradientColor.
                foreach (CheckBox item in ColorPanel.Children.OfType<CheckBox>())
                {
                    if (item.IsChecked.Value)
                    {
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

            // Ticking every zone first means the next picked colour reaches them all.
            foreach (CheckBox item in ColorPanel.Children.OfType<CheckBox>())
            {
                if (item != null)
                    item.IsChecked = true;
            }

            var cb = sender as CheckBox;
            // A Transparent LastSelectedColor counts as no earlier pick and is shown as red.
            if (ColorPicker.LastSelectedColor == Colors.Transparent)
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Red.ToString());
            else
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(ColorPicker.LastSelectedColor.ToString());

            if (currentviewmodel.CurrentDeviceVer == _mysticver)
            {
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
                ColorPicker.OpenColorPicker(sender, e);
                // Made unclickable while the picker is open and remembered in mainCbColor, so
                // closing the picker unticks and re-enables it.
                cb.IsHitTestVisible = false;
                mainCbColor = cb;
            }
        }
    }
}
