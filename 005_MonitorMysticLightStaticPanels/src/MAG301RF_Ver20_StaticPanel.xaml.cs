/*
 * Lets the user colour this panel's twelve zone check boxes, one at a time or all together,
 * through ColorPickerControl. Each colour the picker reports is written into
 * WindowViewModel.LedNumColor and passed to SetLinerGradientColor. Closing the popup unchecks
 * every box, so the next selection starts empty. Other panels also subscribe to the same picker,
 * so colour changes and the close notification are applied only when CurrentDeviceVer equals
 * V20.
 */
using MysticLightLibrary.Command;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;


namespace MonitorMysticLight.StaticPanels
{
    /// <summary>
    /// Interaction logic for MAG301RF_Ver20_StaticPanel.xaml
    /// </summary>
    public partial class MAG301RF_Ver20_StaticPanel : System.Windows.Controls.UserControl, IStaticPanel
    {
        public event RoutedEventHandler OnLogoLightSwitch;
        public event RoutedEventHandler OnPopupClosed;

        /// <summary>
        /// Taken from DataContext in UserControl_Loaded and null until then, which is why
        /// CbSelect_led and RbColorSelectAll_Checked test it.
        /// </summary>
        private WindowViewModel currentviewmodel;

        /// <summary>
        /// The box that opened the picker, either a zone or the select-all box;
        /// ColorPicker_OnPopupClosed re-enables and unchecks it.
        /// </summary>
        private System.Windows.Controls.CheckBox mainCbColor;
        private ColorPickerControl ColorPicker;

        private System.Windows.Controls.Primitives.PlacementMode _colorpickerplacement
             = System.Windows.Controls.Primitives.PlacementMode.Top;

        private double _colorpickerhorizontaloffset;
        /// <summary>
        /// The raw offset divided by UIScaling, e.g. 40 at a scaling of 2 gives 20.
        /// </summary>
        public double ColorPickerHorizontalOffset { get { return _colorpickerhorizontaloffset / _uiscaling; } }


        private GradientColorDirection _colordirection
            = GradientColorDirection.LeftToRight;

        private NuvotonVer _mysticver
            = NuvotonVer.V20;

        private int _maxmizegradientcount = 11;

        public System.Windows.Controls.Primitives.PlacementMode ColorPickerPlacement {
            get { return _colorpickerplacement; }
        }

        public GradientColorDirection ColorDirection
        {
            get { return _colordirection; }
        }

        public NuvotonVer MysticVer
        {
            get {return _mysticver; }
        }

        public int MaxmizeGradientCount
        {
            get { return _maxmizegradientcount; }
        }


        private double _uiscaling = 1f;

        public double UIScaling {
            get {
                return _uiscaling;
            }
            set {
                _uiscaling = value;
            }
        }


        public MAG301RF_Ver20_StaticPanel()
        {
            InitializeComponent();

            // The handlers run for every picker event, whichever panel opened the popup.
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += ColorPicker_OnPickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPicker_OnPopupClosed;
        }

        private void ColorPicker_OnPopupClosed(object sender, EventArgs e)
        {
            
            if (mainCbColor != null) {
                mainCbColor.IsHitTestVisible = true;
                mainCbColor.IsChecked = false;
            }

  
            // Unchecking a zone raises CbUnSelect_led, which ends select-all mode if it was on.
            foreach (var item in ColorPanel.Children.OfType<System.Windows.Controls.CheckBox>())
            {
                if (item.IsChecked.Value)
                {
                    item.IsChecked = false;
                    item.IsHitTestVisible = true;
                }
            }

            // Boxes are reset on every panel, but only the active version raises OnPopupClosed.
            if (currentviewmodel?.CurrentDeviceVer == this._mysticver)
            {
                this.OnPopupClosed?.Invoke(sender, null);
            }
        }

        

        private void ColorPicker_OnPickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == this._mysticver)
            {
                // The picker passes the chosen Color as sender, and this cast unboxes it.
                Color newSelectedColor = (Color)sender;
                // Color.ToString gives a #AARRGGBB string that BrushConverter parses back into a
                // brush.
                SolidColorBrush selectedBrush
                    = (SolidColorBrush)new BrushConverter().ConvertFromString(newSelectedColor.ToString());

                // In select-all mode every zone shares one brush, and each Lednumber is passed to
                // SetLinerGradientColor.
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
                            // Tags run from 1 to 12, so Led3 updates LedNumColor[2] and calls
                            // SetLinerGradientColor(3, color).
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
            // Returns before Loaded and while ColorSelectAll is set, so no per-zone picker opens
            // in select-all mode.
            if (currentviewmodel == null
                || currentviewmodel.ColorSelectAll)
                return;

            System.Windows.Controls.CheckBox selectedCheckBox = (sender as System.Windows.Controls.CheckBox);
            try
            {
                // Only a Tag that converts to int counts as a zone; any other box returns without
                // opening the picker.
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
            // Unchecking any zone in select-all mode ends that mode and makes the select-all box
            // clickable again.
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
            // Falls back to Green when LastSelectedColor is Transparent.
            if (ColorPicker.LastSelectedColor == Colors.Transparent)
                checkBox.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Green.ToString());
            else
                checkBox.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(ColorPicker.LastSelectedColor.ToString());

            if (currentviewmodel.CurrentDeviceVer == this._mysticver)
            {
                // The select-all box opens the popup with zero offset and Bottom placement, unlike
                // zones, which use Top.
                this._colorpickerhorizontaloffset = 0;
                ColorPicker.SetColorPickerPlacement(this.ColorPickerHorizontalOffset, System.Windows.Controls.Primitives.PlacementMode.Bottom);
                ColorPicker.OpenColorPicker(sender, e);
                // Locked so it can't be unchecked while the popup is open;
                // ColorPicker_OnPopupClosed unlocks it.
                checkBox.IsHitTestVisible = false;
                mainCbColor = checkBox;
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The cast throws if DataContext is of another type.
            this.currentviewmodel = (WindowViewModel)this.DataContext;
        }
    }
}
