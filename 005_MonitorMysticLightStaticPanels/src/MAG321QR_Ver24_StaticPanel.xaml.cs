/*
 * Lets the user colour this panel's twelve zone check boxes, individually or all at once, with the
 * ColorPickerControl popup. Picked colours update both the brushes in WindowViewModel.LedNumColor
 * and the gradient, through SetLinerGradientColor. When the popup closes, every box is unchecked
 * and unlocked. Because other panels listen to the same picker, colour changes and the
 * OnPopupClosed notification are acted on only when CurrentDeviceVer equals V24.
 */
using MysticLightLibrary.Command;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace MonitorMysticLight.StaticPanels
{
    /// <summary>
    /// Interaction logic for MAG321QR_Ver24_StaticPanel.xaml
    /// </summary>
    public partial class MAG321QR_Ver24_StaticPanel : System.Windows.Controls.UserControl , IStaticPanel
    {
        public event RoutedEventHandler OnLogoLightSwitch;
        public event RoutedEventHandler OnPopupClosed;

        /// <summary>
        /// Assigned from DataContext in UserControl_Loaded; until then it is null, hence the null
        /// checks in the Checked handlers.
        /// </summary>
        private WindowViewModel currentviewmodel;

        /// <summary>
        /// Records which box opened the picker so ColorPicker_OnPopupClosed can restore it.
        /// </summary>
        private System.Windows.Controls.CheckBox mainCbColor;
        private ColorPickerControl ColorPicker;

        private System.Windows.Controls.Primitives.PlacementMode _colorpickerplacement
            = System.Windows.Controls.Primitives.PlacementMode.Top;


        private double _colorpickerhorizontaloffset;
        /// <summary>
        /// The stored offset scaled by UIScaling; for example 30 at a scaling of 1.5 gives 20.
        /// </summary>
        public double ColorPickerHorizontalOffset { get { return _colorpickerhorizontaloffset / _uiscaling; } }


        private GradientColorDirection _colordirection
            = GradientColorDirection.LeftToRight;

        private NuvotonVer _mysticver
            = NuvotonVer.V24;

        private int _maxmizegradientcount = 11;

        public System.Windows.Controls.Primitives.PlacementMode ColorPickerPlacement
        {
            get { return _colorpickerplacement; }
        }

        public GradientColorDirection ColorDirection
        {
            get { return _colordirection; }
        }

        public NuvotonVer MysticVer
        {
            get { return _mysticver; }
        }

        public int MaxmizeGradientCount
        {
            get { return _maxmizegradientcount; }
        }

        private double _uiscaling = 1f;

        public double UIScaling
        {
            get {
                return _uiscaling;
            }
            set {
                _uiscaling = value;
            }
        }



        public MAG321QR_Ver24_StaticPanel()
        {
            InitializeComponent();

            // Handlers stay attached for the control's lifetime and see events raised for any
            // panel.
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += ColorPicker_OnPickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPicker_OnPopupClosed;
        }

        private void ColorPicker_OnPopupClosed(object sender, EventArgs e)
        {
            if (mainCbColor != null)
            {
                mainCbColor.IsHitTestVisible = true;
                mainCbColor.IsChecked = false;
            }


            // Each uncheck raises CbUnSelect_led, which also leaves select-all mode.
            foreach (var item in ColorPanel.Children.OfType<System.Windows.Controls.CheckBox>())
            {
                if (item.IsChecked.Value)
                {
                    item.IsChecked = false;
                    item.IsHitTestVisible = true;
                }
            }

            // The reset above applies to every panel; only the active version notifies listeners.
            if (currentviewmodel?.CurrentDeviceVer == this._mysticver)
            {
                this.OnPopupClosed?.Invoke(sender, null);
            }
        }

        private void ColorPicker_OnPickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == this._mysticver)
            {
                // The picker sends the new Color as sender, unboxed here.
                Color newSelectedColor = (Color)sender;
                // The colour goes through its #AARRGGBB text form so BrushConverter can build a
                // SolidColorBrush.
                SolidColorBrush selectedBrush
                    = (SolidColorBrush)new BrushConverter().ConvertFromString(newSelectedColor.ToString());

                // In select-all mode every LedNumColor entry receives the same brush, keyed by its
                // Lednumber.
                if (currentviewmodel.ColorSelectAll)
                {
                    foreach (var item in currentviewmodel.LedNumColor)
                    {
                        item.Ledcolor = selectedBrush;
                        currentviewmodel.SetLinerGradientColor(Convert.ToInt32(item.Lednumber), newSelectedColor);
                    }
                }
                else
                {
                    foreach (var item in ColorPanel.Children.OfType<System.Windows.Controls.CheckBox>())
                    {
                        if (item.IsChecked.Value)
                        {
                            // Tag n maps to LedNumColor[n - 1], so Led12 writes index 11 and
                            // passes 12 to SetLinerGradientColor.
                            int selectnum = Convert.ToInt32(item.Tag);
                            currentviewmodel.LedNumColor[selectnum - 1].Ledcolor
                            = (SolidColorBrush)new BrushConverter().ConvertFromString(newSelectedColor.ToString());

                            currentviewmodel.SetLinerGradientColor(selectnum, newSelectedColor);
                        }
                    }
                }
            }
        }

        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            // Ignored before Loaded and while ColorSelectAll is true, so checking zones then opens
            // no extra picker.
            if (currentviewmodel == null
                || currentviewmodel.ColorSelectAll)
                return;

            System.Windows.Controls.CheckBox selectedCheckBox = (sender as System.Windows.Controls.CheckBox);
            try
            {
                // The result is discarded; this only checks that the Tag is numeric, and returns
                // without opening the picker if it is not.
                Convert.ToInt32(selectedCheckBox.Tag);
            }
            catch
            {
                return;
            }

            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
            ColorPicker.OpenColorPicker(sender, e);
            mainCbColor = selectedCheckBox;
        }

        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            // Unchecking any zone while select-all is on turns select-all off and makes the
            // select-all box clickable again.
            if (currentviewmodel.ColorSelectAll)
            {
                currentviewmodel.ColorSelectAll = false;
                this.RbColorSelectAll.IsHitTestVisible = true;
            }
        }

        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
                return;

            foreach (var item in ColorPanel.Children.OfType<System.Windows.Controls.CheckBox>())
            {
                if (item != null)
                    item.IsChecked = true;
            }

            System.Windows.Controls.CheckBox checkBox = (sender as System.Windows.Controls.CheckBox);
            // The box shows the last picked colour, or Green when LastSelectedColor is
            // Transparent.
            if (ColorPicker.LastSelectedColor == Colors.Transparent)
                checkBox.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Green.ToString());
            else
                checkBox.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(ColorPicker.LastSelectedColor.ToString());

            if (currentviewmodel.CurrentDeviceVer == this._mysticver)
            {
                // Offset 0 with Bottom placement puts the popup below the select-all box; zone
                // boxes use Top.
                this._colorpickerhorizontaloffset = 0;
                ColorPicker.SetColorPickerPlacement(this.ColorPickerHorizontalOffset, System.Windows.Controls.Primitives.PlacementMode.Bottom);
                ColorPicker.OpenColorPicker(sender, e);
                // Locked while the popup is open; ColorPicker_OnPopupClosed makes it clickable
                // again.
                checkBox.IsHitTestVisible = false;
                mainCbColor = checkBox;
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Throws InvalidCastException if DataContext is not a WindowViewModel.
            this.currentviewmodel = (WindowViewModel)this.DataContext;
        }
    }
}
