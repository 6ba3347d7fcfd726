/*
 * Lets the user colour the LEDs of the V15 panel. Checking an LED box, the LedDragonShield box
 * or the select-all box positions and opens the picker returned by ColorPickerControl.GetInstance,
 * and records that box in mainCbColor. When the picker reports a colour, every checked LED gets a
 * brush, or every entry of LedNumColor does in select-all mode, and every LED except 18 also gets
 * a gradient stop. Closing the popup unchecks all boxes and re-raises OnPopupClosed. The colour
 * handler and the forwarded event act only while CurrentDeviceVer is V15, and they use the view
 * model that UserControl_Loaded takes from DataContext.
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
    /// Interaction logic for MPG323CQR_Ver15_StaticPanel.xaml
    /// </summary>
    public partial class MPG323CQR_Ver15_StaticPanel : UserControl, IStaticPanel
    {
        public event RoutedEventHandler OnLogoLightSwitch;

        public event RoutedEventHandler OnPopupClosed;

        /// <summary>
        /// Never assigned here, so ColorDirection reports the enum's default value.
        /// </summary>
        private GradientColorDirection _colorDirection;

        public GradientColorDirection ColorDirection
        {
            get { return _colorDirection; }
        }

        /// <summary>
        /// ColorPickerPlacement reports this field, which stays Top; the handlers pass their own
        /// placement straight to SetColorPickerPlacement.
        /// </summary>
        private PlacementMode _colorPickerplacement = PlacementMode.Top;

        public NuvotonVer MysticVer
        {
            get { return _mysticver; }
        }

        private const NuvotonVer _mysticver = NuvotonVer.V15;

        private int _maxmizeGradientCount = 16;
        /// <summary>
        /// Matches the Tag of the LedDragonShield box, which maps to LedNumColor index 17 and gets
        /// a colour but no gradient stop.
        /// </summary>
        private const int DragonShieldLEDNumber = 18;

        private ColorPickerControl ColorPicker;

        /// <summary>
        /// Set from DataContext in UserControl_Loaded and null before that.
        /// </summary>
        private WindowViewModel currentviewmodel;

        /// <summary>
        /// The box that most recently opened the picker; ColorPicker_OnPopupClosed re-enables and
        /// unchecks it.
        /// </summary>
        private CheckBox mainCbColor;

        public double ColorPickerHorizontalOffset
        {
            get { return _pickerhorizontaloffset; }
        }

        private double _pickerhorizontaloffset;

        public PlacementMode ColorPickerPlacement
        {
            get { return _colorPickerplacement; }
        }

        public int MaxmizeGradientCount
        {
            get { return _maxmizeGradientCount; }
        }

        private double _uiscaling = 1;

        public double UIScaling
        {
            get { return _uiscaling; }
            set
            {
                this._uiscaling = value;
            }
        }

        public MPG323CQR_Ver15_StaticPanel()
        {
            InitializeComponent();
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += ColorPicker_OnPickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPicker_OnPopupClosed;
        }

        private void ColorPicker_OnPopupClosed(object sender, EventArgs e)
        {

            // The select-all box sits inside SelectAllPanel, so the loop below never reaches it
            // and it is reset here. This also restores the hit testing that
            // RbColorSelectAll_Checked turned off.
            if (mainCbColor != null)
            {
                mainCbColor.IsHitTestVisible = true;
                mainCbColor.IsChecked = false;
            }

            // Only direct children of ColorPanel are visited: Led1 to Led17 and LedDragonShield.
            // Each uncheck fires CbUnSelect_led, which ends select-all mode if it was on.
            foreach (var cb in ColorPanel.Children.OfType<CheckBox>())
            {

                if (cb.IsChecked.Value)
                {
                    cb.IsChecked = false;
                    cb.IsHitTestVisible = true;
                }
            }

            // The boxes are cleared for any device version; only the forwarded event depends on
            // V15. It passes on the picker's sender with null event args.
            if (currentviewmodel?.CurrentDeviceVer == NuvotonVer.V15)
            {
                if (OnPopupClosed != null)
                {
                    OnPopupClosed?.Invoke(sender, null);
                }
            }
        }

        private void ColorPicker_OnPickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == NuvotonVer.V15)
            {

                // The picker passes the picked Color itself as sender.
                var color = (System.Windows.Media.Color)sender;

                // In select-all mode every LED shares this one brush, while the other branch
                // builds a new brush for each LED.
                var brush2 = (SolidColorBrush)new BrushConverter().ConvertFromString(color.ToString());

                if (currentviewmodel.ColorSelectAll)
                {
                    foreach (var stcm in currentviewmodel.LedNumColor)
                    {
                        stcm.Ledcolor = brush2;
                        if (Convert.ToInt32(stcm.Lednumber) != DragonShieldLEDNumber)
                            currentviewmodel.SetLinerGradientColor(Convert.ToInt32(stcm.Lednumber), color);
                    }
                }
                else
                {
                    foreach (var cb in ColorPanel.Children.OfType<CheckBox>())
                    {
                        if (cb.IsChecked.Value)
                        {
                            // Tags are 1-based and LedNumColor is 0-based, so Tag 5 updates
                            // LedNumColor[4].
                            var lednum = Convert.ToInt32(cb.Tag);

                            // The DragonShield zone gets its colour but stays out of the gradient
                            // preview.
                            if (lednum == DragonShieldLEDNumber)
                            {
                                currentviewmodel.LedNumColor[lednum - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(color.ToString());
                            }
                            else
                            {
                                currentviewmodel.LedNumColor[lednum - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(color.ToString());
                                currentviewmodel.SetLinerGradientColor(lednum, color);
                            }
                        }
                    }
                }
            }
        }

        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
            {
                return;
            }

            // In select-all mode the select-all box owns the picker, so the boxes checked by
            // RbColorSelectAll_Checked do not reopen it.
            if (currentviewmodel.ColorSelectAll)
            {
                return;
            }

            var _cb = sender as CheckBox;

            int num = 0;

            // A Tag that Convert.ToInt32 cannot parse ends the handler before the picker opens.
            try
            {
                num = Convert.ToInt32(_cb.Tag);
            }
            catch
            {
                return;
            }

            // The leftward shift shrinks as scaling grows: it is -245 at UIScaling 1 and -196 at
            // 1.25.
            _pickerhorizontaloffset = -245 / _uiscaling;
            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Top);
            ColorPicker.OpenColorPicker(sender, e);

            mainCbColor = _cb;
        }

        /// <summary>
        /// When any LED is unchecked, select-all mode ends and the select-all box becomes clickable
        /// again. This also runs for each box that ColorPicker_OnPopupClosed unchecks.
        /// </summary>
        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel.ColorSelectAll)
            {
                currentviewmodel.ColorSelectAll = false;
                this.RbColorSelectAll.IsHitTestVisible = true;

            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            currentviewmodel = (WindowViewModel)this.DataContext;
        }

        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
            {
                return;
            }

            var _cb = null as CheckBox;

            // Each check fires that LED's Checked handler, which returns early in select-all mode.
            foreach (var cb in ColorPanel.Children.OfType<CheckBox>())
            {
                if (cb != null)
                {

                    cb.IsChecked = true;
                }
            }

            _cb = sender as CheckBox;

            // If the last colour is Transparent, the box background falls back to red.
            if (ColorPicker.LastSelectedColor == Colors.Transparent)
            {
                _cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Red.ToString());

            }
            else
            {
                _cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(ColorPicker.LastSelectedColor.ToString());
            }

            if (currentviewmodel.CurrentDeviceVer == NuvotonVer.V15)
            {
                _pickerhorizontaloffset = 0;

                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Top);
                ColorPicker.OpenColorPicker(sender, e);
                // The box stays unclickable while the picker is open, until
                // ColorPicker_OnPopupClosed restores it through mainCbColor.
                _cb.IsHitTestVisible = false;

                mainCbColor = _cb;
            }
        }

        /// <summary>
        /// Opens the picker below the DragonShield box with no horizontal shift; its early returns
        /// are the same as in CbSelect_led.
        /// </summary>
        private void LedDragonShield_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
            {
                return;
            }

            if (currentviewmodel.ColorSelectAll)
            {
                return;
            }

            var _cb = sender as CheckBox;
            _pickerhorizontaloffset = 0;

            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Bottom);
            ColorPicker.OpenColorPicker(sender, e);
            mainCbColor = _cb;
        }
    }
}
