/*
 * Turns ticks on the monitor picture into colour changes for lights in the window's view model,
 * through one shared colour picker. Ticking a light or the select-all box opens the picker, and
 * each colour it reports is written to the solid colour and gradient stops of every ticked light,
 * or of all lights when select-all is on. Closing the picker unticks every box, which also clears
 * select-all, so each pick starts from an empty selection. Colour writes and the close
 * notification happen only when the view model reports this panel's version (V4, or that of a
 * panel that reuses this layout). The view model is read
 * from DataContext on load, and the select handlers do nothing before then.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MysticLightLibrary.Command;
using System.Windows.Controls.Primitives;

namespace MonitorMysticLight.StaticPanels
{
    /// <summary>
    /// Interaction logic for MAG271R_StaticPanel.xaml
    /// </summary>
    public partial class MAG271R_StaticPanel : UserControl, IStaticPanel
    {
        public event RoutedEventHandler OnLogoLightSwitch;
        public event RoutedEventHandler OnPopupClosed;
        /// <summary>
        /// Base horizontal offset for the picker popup, divided by the UI scaling when read.
        /// </summary>
        private double _colorpickerhorizontaloffset = -225;
        private PlacementMode _colorpickerplacement = PlacementMode.Bottom;
        private GradientColorDirection _colordirection = GradientColorDirection.LeftToRight;
        private NuvotonVer _mysticver = NuvotonVer.V4;
        private int _maxmizegradientcount = 8;
        private double _uiscaling = 1;

        private WindowViewModel currentviewmodel;
        private CheckBox mainCbColor;
        private ColorPickerControl ColorPicker;

        /// <summary>
        /// For a panel of the same layout on another firmware version.
        /// </summary>
        protected MAG271R_StaticPanel(NuvotonVer version) : this()
        {
            _mysticver = version;
        }

        public MAG271R_StaticPanel()
        {
            InitializeComponent();
               
            // The picker is one shared instance, so its events are subscribed once per panel here.
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += PickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPickerPopup_Closed;
        }

        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            // The view model is only set once the control has loaded, so ticks before that are
            // ignored.
            if (currentviewmodel == null)
            {
                return;
            }
            else if (currentviewmodel.ColorSelectAll)
            {
                return;
            }
            
            CheckBox f = sender as CheckBox;

            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
            ColorPicker.OpenColorPicker(sender, e);
            // Remembers which box opened the picker so the close handler can untick it and make it
            // clickable again.
            mainCbColor = f;
        }

        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            // Unticking any light while select-all is on turns select-all off and makes its box
            // clickable again; the close handler's unticking reaches this too.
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

            // Each untick here raises CbUnSelect_led, which is what clears the select-all flag
            // after a select-all pick.
            foreach (CheckBox f in ColorPanel.Children.OfType<CheckBox>())
            {
                if (f.IsChecked.Value)
                {
                    f.IsChecked = false;
                    f.IsHitTestVisible = true;
                }
            }

            // Only listeners of this panel's controller version hear that the picker closed.
            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
            {
                if(OnPopupClosed != null)
                    OnPopupClosed.Invoke(sender, null);
            }
        }

        private void PickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
            {
                // The picker passes the picked colour as the sender, boxed as a Color.
                Color c = (Color)sender;

                // Color.ToString gives a hex string such as #FFFF0000, which BrushConverter parses
                // back into a brush.
                SolidColorBrush cb = (SolidColorBrush)new BrushConverter().ConvertFromString(c.ToString());

                if (currentviewmodel.ColorSelectAll)
                {
                    foreach (StaticColorModel sc in currentviewmodel.LedNumColor)
                    {
                        sc.Ledcolor = cb;
                    }

                    foreach (GradientColorModel gcm in currentviewmodel.LedGradientNumColor)
                    {
                        gcm.StartColor = c;
                        gcm.StopColor = c;
                    }
                }
                else
                {
                    foreach (CheckBox f in ColorPanel.Children.OfType<CheckBox>())
                    {
                        if (f.IsChecked.Value)
                        {
                            // Tags run from 1 to 9, so tag 3 writes LedNumColor[2];
                            // SetMultiGradientColor receives the 1-based tag as it is.
                            int index = Convert.ToInt32(f.Tag);
                            currentviewmodel.LedNumColor[index - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(c.ToString());
                            currentviewmodel.SetMultiGradientColor(index, c);
                        }
                    }
                }
            }
        }

        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
            {
                return;
            }

            foreach (CheckBox f in ColorPanel.Children.OfType<CheckBox>())
            {
                if (f != null)
                {
                    f.IsChecked = true;
                }
            }

            CheckBox cb = sender as CheckBox;

            // A transparent last colour counts as no colour picked yet, so the box shows red
            // instead.
            if (ColorPicker.LastSelectedColor == Colors.Transparent)
            {
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Red.ToString());
            }
            else
            {
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(ColorPicker.LastSelectedColor.ToString());
            }

            if (currentviewmodel.CurrentDeviceVer == _mysticver)
            {
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
                ColorPicker.OpenColorPicker(sender, e);
                // The box cannot be unticked while the picker is open; the close handler makes it
                // clickable again.
                cb.IsHitTestVisible = false;
                mainCbColor = cb;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            currentviewmodel = (WindowViewModel)this.DataContext;
        }

        /// <summary>
        /// With a UI scaling of 1.5, the offset becomes -225 / 1.5 = -150.
        /// </summary>
        public double ColorPickerHorizontalOffset => _colorpickerhorizontaloffset / _uiscaling;
        public PlacementMode ColorPickerPlacement => _colorpickerplacement;
        public GradientColorDirection ColorDirection => _colordirection;
        public NuvotonVer MysticVer => _mysticver;
        public int MaxmizeGradientCount => _maxmizegradientcount;
        public double UIScaling { get => _uiscaling; set => _uiscaling = value; }
    }
}
