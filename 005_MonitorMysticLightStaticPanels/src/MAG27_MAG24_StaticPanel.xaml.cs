/*
 * Lets the user colour the lights of a version-1 device. Ticking one light's checkbox opens the
 * shared colour picker, and each colour it reports is written as a brush to the ticked lights in
 * the view model and passed to SetMultiGradientColor for their gradients. Ticking select-all ticks
 * every light, opens the picker once, and sends picked colours to every light and to both ends of
 * every gradient. Closing the picker unticks everything. The picker is one shared instance that
 * every constructed panel subscribes to, so each handler checks the current device version before
 * acting.
 */
namespace MonitorMysticLight.StaticPanels
{
    using System.Linq;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows;
    using MysticLightLibrary.Command;

    /// <summary>
    /// MAG2XX MAG2417 MAG2536 MAG2527 MAG2724 MAG2736 UserControl
    /// 1) original version 1
    /// </summary>
    public partial class MAG27_MAG24_StaticPanel : UserControl, IStaticPanel
    {
        /// <summary>
        /// View model taken from DataContext in UserControl_Loaded; it stays null until then, which
        /// is why the select handlers return early on null.
        /// </summary>
        private WindowViewModel currentviewmodel;
        /// <summary>
        /// Checkbox that last opened the picker, either a single light or select-all; it is
        /// unticked and made clickable again when the picker closes.
        /// </summary>
        private CheckBox mainCbColor;
        private ColorPickerControl ColorPicker;

        public event RoutedEventHandler OnLogoLightSwitch;
        public event RoutedEventHandler OnPopupClosed;

        // slider position
        private double _colorpickerhorizontaloffset = 0;
        /// <summary>
        /// Always 0 in this panel, so the picker opens directly under the clicked checkbox (Bottom
        /// placement).
        /// </summary>
        public double ColorPickerHorizontalOffset => this._colorpickerhorizontaloffset;

        private PlacementMode _colorpickerplacement = PlacementMode.Bottom;
        public PlacementMode ColorPickerPlacement => this._colorpickerplacement;

        private GradientColorDirection _colordirection;
        public GradientColorDirection ColorDirection => this._colordirection;

        // different mb version, differnet background image
        private NuvotonVer _mysticver = NuvotonVer.V1;
        public NuvotonVer MysticVer => this._mysticver;

        // maximize number for logo
        private int _maxmizegradientcount = 8;
        public int MaxmizeGradientCount => this._maxmizegradientcount;

        // uiscaling
        private double _uiscaling = 1.0;
        public double UIScaling { get => this._uiscaling; set => this._uiscaling = value; }

        public MAG27_MAG24_StaticPanel()
        {
            this.InitializeComponent();
            // Both panels receive the same instance, so a colour picked for one device also
            // reaches this panel's handlers.
            this.ColorPicker = ColorPickerControl.GetInstance();
            this.ColorPicker.OnPickerColorChanged += this.PickerColorChanged;
            this.ColorPicker.OnPopupClosed += this.ColorPickerPopup_Closed;
        }

        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            // While select-all is set in the view model, ticks are ignored here, so only the
            // select-all handler opens the picker.
            if (this.currentviewmodel == null || this.currentviewmodel.ColorSelectAll) return;

            var cbsender = sender as CheckBox;
            this.ColorPicker.SetColorPickerPlacement(this.ColorPickerHorizontalOffset, this.ColorPickerPlacement);
            this.ColorPicker.OpenColorPicker(sender, e);
            this.mainCbColor = cbsender;
        }

        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            // Unticking any light while select-all is set clears the flag and makes the select-all
            // box clickable again. Because closing the picker unticks every light, the first of
            // those unticks ends select-all.
            if (this.currentviewmodel.ColorSelectAll)
            {
                this.currentviewmodel.ColorSelectAll = false;
                this.RbColorSelectAll.IsHitTestVisible = true;
            }
        }

        private void ColorPickerPopup_Closed(object sender, System.EventArgs e)
        {
            // unselect all
            if (this.mainCbColor != null)
            {
                this.mainCbColor.IsHitTestVisible = true;
                this.mainCbColor.IsChecked = false;
            }

            foreach (var cb in this.ColorPanel.Children.OfType<CheckBox>())
            {
                if (cb.IsChecked.Value)
                {
                    cb.IsChecked = false;
                    cb.IsHitTestVisible = true;
                }
            }

            // The close is passed on only while a version-1 device is current, so closes meant for
            // another panel's device are not forwarded.
            if (this.currentviewmodel?.CurrentDeviceVer == NuvotonVer.V1 && OnPopupClosed != null)
                OnPopupClosed?.Invoke(sender, null);
        }

        private void PickerColorChanged(object sender, System.EventArgs e)
        {
            if (this.currentviewmodel?.CurrentDeviceVer == NuvotonVer.V1)
            {
                // The picker sends the chosen Color itself as the sender, so it is unboxed here.
                var pickercolor = (System.Windows.Media.Color)sender;
                // Color.ToString gives the #AARRGGBB text (red gives "#FFFF0000"), which
                // BrushConverter parses back into a solid brush.
                var color = (SolidColorBrush)new BrushConverter().ConvertFromString(pickercolor.ToString());

                if (this.currentviewmodel.ColorSelectAll)
                {
                    // all led
                    foreach (var led in this.currentviewmodel.LedNumColor)
                        led.Ledcolor = color;
                    // all gradient led
                    foreach (var gradient in this.currentviewmodel.LedGradientNumColor)
                    {
                        // Equal start and stop colours make each gradient a solid fill of the
                        // picked colour.
                        gradient.StartColor = pickercolor;
                        gradient.StopColor = pickercolor;
                    }

                }
                else
                {
                    // some of led
                    foreach (var cb in this.ColorPanel.Children.OfType<CheckBox>())
                    {
                        if (cb.IsChecked.Value)
                        {
                            // tag is start from 1, need minus 1 in all led
                            int num = System.Convert.ToInt32(cb.Tag);
                            this.currentviewmodel.LedNumColor[num - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(pickercolor.ToString());
                            this.currentviewmodel.SetMultiGradientColor(num, pickercolor);
                        }
                    }
                }
            }
        }

        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (this.currentviewmodel == null) return;

            foreach (var cb in this.ColorPanel.Children.OfType<CheckBox>())
            {
                if (cb != null)
                    cb.IsChecked = true;
            }

            var cbsender = sender as CheckBox;
            // Transparent is treated as "nothing picked yet", so the select-all box shows red
            // until a colour has been chosen.
            if (this.ColorPicker.LastSelectedColor == Colors.Transparent)
                cbsender.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Red.ToString());
            else
                cbsender.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(this.ColorPicker.LastSelectedColor.ToString());

            if (this.currentviewmodel.CurrentDeviceVer == NuvotonVer.V1)
            {
                this.ColorPicker.SetColorPickerPlacement(this.ColorPickerHorizontalOffset, this.ColorPickerPlacement);
                this.ColorPicker.OpenColorPicker(sender, e);
                // The select-all box cannot be clicked while the picker is open; the close handler
                // restores it.
                cbsender.IsHitTestVisible = false;
                this.mainCbColor = cbsender;
            }
        }

        private void RbColorSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.currentviewmodel = (WindowViewModel)this.DataContext;
        }
    }
}
