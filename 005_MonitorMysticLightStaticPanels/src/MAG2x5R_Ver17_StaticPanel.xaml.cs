/*
 * Lets the user colour the eight lights of the device version held in this panel's own version
 * field. It follows the same tick, pick and close flow as the version-1 panel. The picker opens
 * beside the clicked light, in a position that depends on the light's column, and its horizontal
 * offset is divided by the UI scaling. Every colour change also goes through SetLinerGradientColor
 * with the light's 1-based number. The shared picker's events are filtered by comparing the
 * current device version with this panel's version field.
 */
namespace MonitorMysticLight.StaticPanels
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using MysticLightLibrary.Command;

    /// <summary>
    /// 1) V17 support MAG2417 MAG2536 MAG2527 MAG2724 MAG2736
    /// 2) V0 support MAG270 MAG2422 MAG2424 MAG2434 MAG2424
    /// 3) V13 support MAG32C MAG34CQ
    /// </summary>
    public partial class MAG2x5R_Ver17_StaticPanel : UserControl, IStaticPanel
    {
        private WindowViewModel currentviewmodel;
        private CheckBox mainCbColor;
        private ColorPickerControl ColorPicker;

        public event RoutedEventHandler OnLogoLightSwitch;
        public event RoutedEventHandler OnPopupClosed;

        // slider position
        // special case : need divide uiscaling
        private double _colorpickerhorizontaloffset = 0;
        /// <summary>
        /// Dividing by the scaling keeps the offset in unscaled units. With a scaling of 1.25, -245
        /// becomes -196, and at 1.0 it is unchanged. A scaling of 0 makes the double division give
        /// infinity or NaN instead of throwing.
        /// </summary>
        public double ColorPickerHorizontalOffset => this._colorpickerhorizontaloffset / this._uiscaling;

        private PlacementMode _colorpickerplacement = PlacementMode.Bottom;
        public PlacementMode ColorPickerPlacement => this._colorpickerplacement;

        // gradient color direction
        private GradientColorDirection _colordirection;
        public GradientColorDirection ColorDirection => this._colordirection;

        // different mb version, differnet background image
        private NuvotonVer _mysticver = NuvotonVer.V17;
        public NuvotonVer MysticVer => this._mysticver;

        // maximize number for logo
        private int _maxmizegradientcount = 7;
        /// <summary>
        /// Seven here against eight in the version-1 panel; only the property exposes it.
        /// </summary>
        public int MaxmizeGradientCount => this._maxmizegradientcount;

        // uiscaling
        private double _uiscaling = 1.0;
        public double UIScaling { get => this._uiscaling; set => this._uiscaling = value; }

        /// <summary>
        /// For a panel of the same layout on another firmware version.
        /// </summary>
        protected MAG2x5R_Ver17_StaticPanel(NuvotonVer version) : this()
        {
            _mysticver = version;
        }

        public MAG2x5R_Ver17_StaticPanel()
        {
            this.InitializeComponent();
            this.ColorPicker = ColorPickerControl.GetInstance();
            this.ColorPicker.OnPickerColorChanged += this.ColorPicker_OnPickerColorChanged;
            this.ColorPicker.OnPopupClosed += this.ColorPicker_OnPopupClosed;
        }

        private void ColorPicker_OnPopupClosed(object sender, System.EventArgs e)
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

            // Compared with this panel's own version field, so the same code serves whichever
            // version the field holds.
            if (this.currentviewmodel?.CurrentDeviceVer == this._mysticver && OnPopupClosed != null)
                OnPopupClosed?.Invoke(sender, null);
        }

        private void ColorPicker_OnPickerColorChanged(object sender, System.EventArgs e)
        {
            if (this.currentviewmodel?.CurrentDeviceVer == this._mysticver)
            {
                var pickercolor = (System.Windows.Media.Color)sender;
                var color = (SolidColorBrush)new BrushConverter().ConvertFromString(pickercolor.ToString());

                if (this.currentviewmodel.ColorSelectAll)
                {
                    // all led
                    foreach (var led in this.currentviewmodel.LedNumColor)
                    {
                        led.Ledcolor = color;
                        // Lednumber is converted to the same 1-based number the checkbox tags use,
                        // so every light's gradient is set as well as its brush.
                        this.currentviewmodel.SetLinerGradientColor(System.Convert.ToInt32(led.Lednumber), pickercolor);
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
                            // Tag "5" gives num 5: LedNumColor[4] gets the brush and
                            // SetLinerGradientColor receives 5.
                            this.currentviewmodel.LedNumColor[num - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(pickercolor.ToString());
                            this.currentviewmodel.SetLinerGradientColor(num, pickercolor);
                        }
                    }
                }
            }
        }

        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            if (this.currentviewmodel == null || this.currentviewmodel.ColorSelectAll) return;

            var cbsender = sender as CheckBox;
            int num = 0;

            // A tag that cannot be converted throws, and the handler returns without opening the
            // picker or recording the checkbox.
            try { num = System.Convert.ToInt32(cbsender.Tag); }
            catch { return; };

            // even num: right column
            // odd num: left column
            if (num % 2 == 0)
            {
                this._colorpickerhorizontaloffset = 0;
                this.ColorPicker.SetColorPickerPlacement(this.ColorPickerHorizontalOffset, PlacementMode.Bottom);
            }
            else
            {
                this._colorpickerhorizontaloffset = -245;
                this.ColorPicker.SetColorPickerPlacement(this.ColorPickerHorizontalOffset, PlacementMode.Top);
            }

            this.ColorPicker.OpenColorPicker(sender, e);
            this.mainCbColor = cbsender;
        }

        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            // Closing the picker unticks every light, which runs this handler for each, so
            // select-all is cleared then as well.
            if (this.currentviewmodel.ColorSelectAll)
            {
                this.currentviewmodel.ColorSelectAll = false;
                this.RbColorSelectAll.IsHitTestVisible = true;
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
            // Transparent means no colour has been picked yet; this panel then shows green on the
            // select-all box.
            if (this.ColorPicker.LastSelectedColor == Colors.Transparent)
                cbsender.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Green.ToString());
            else
                cbsender.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(this.ColorPicker.LastSelectedColor.ToString());

            if (this.currentviewmodel.CurrentDeviceVer == this._mysticver)
            {
                // The offset is reset because a previous odd-numbered light may have left it at
                // -245.
                this._colorpickerhorizontaloffset = 0;
                this.ColorPicker.SetColorPickerPlacement(this.ColorPickerHorizontalOffset, PlacementMode.Bottom);
                this.ColorPicker.OpenColorPicker(sender, e);
                // The select-all box stays unclickable until the picker closes, so a second click
                // cannot untick it mid-pick.
                cbsender.IsHitTestVisible = false;
                this.mainCbColor = cbsender;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The cast assumes the DataContext is a WindowViewModel; any other type throws here.
            this.currentviewmodel = (WindowViewModel)this.DataContext;
        }
    }
}
