/*
 * Lets the user colour the eighteen LEDs of the V21 panel (or of a panel that reuses this
 * layout). Checking an LED box or the
 * select-all box positions and opens the picker from ColorPickerControl.GetInstance, and records
 * that box in mainCbColor. When the picker reports a colour, each checked LED gets a brush and a
 * gradient stop, or every entry of LedNumColor does in select-all mode. Closing the popup unchecks
 * every box and re-raises OnPopupClosed. The colour handler and the forwarded event act only while
 * CurrentDeviceVer is the panel's version, and the handlers use the view model that UserControl_Loaded takes
 * from DataContext.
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
    /// Interaction logic for MPG341QR_Ver21_StaticPanel.xaml
    /// </summary>
    public partial class MPG341QR_Ver21_StaticPanel : UserControl , IStaticPanel
    {
        public event RoutedEventHandler OnLogoLightSwitch;

        public event RoutedEventHandler OnPopupClosed;

        /// <summary>
        /// Reported through ColorDirection; nothing in this class changes it.
        /// </summary>
        private GradientColorDirection _colorDirection = GradientColorDirection.LeftToRight;

        public GradientColorDirection ColorDirection
        {
            get { return _colorDirection; }
        }

        private PlacementMode _colorPickerplacement = PlacementMode.Top;        

        public NuvotonVer MysticVer
        {
            get { return _mysticver; }
        }

        private NuvotonVer _mysticver = NuvotonVer.V21;

        private int _maxmizeGradientCount = 17;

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
            get { return _colorpickerhorizontaloffset; }
        }

        private double _colorpickerhorizontaloffset;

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
            set { this._uiscaling = value;               
            }
        }

        /// <summary>
        /// For a panel of the same layout on another firmware version.
        /// </summary>
        protected MPG341QR_Ver21_StaticPanel(NuvotonVer version) : this()
        {
            _mysticver = version;
        }

        public MPG341QR_Ver21_StaticPanel()
        {
            InitializeComponent();
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += ColorPicker_OnPickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPicker_OnPopupClosed;
        }

        private void ColorPicker_OnPopupClosed(object sender, EventArgs e)
        {
            // The select-all box sits inside SelectAllPanel, outside the loop below, so it is
            // reset here. This also undoes the hit-test lock set by RbColorSelectAll_Checked.
            if (mainCbColor != null)
            {
                mainCbColor.IsHitTestVisible = true;
                mainCbColor.IsChecked = false;
            }

            // Each uncheck fires CbUnSelect_led, which ends select-all mode if it was on.
            foreach (var cb in ColorPanel.Children.OfType<CheckBox>())
            {
                if (cb.IsChecked.Value)
                {
                    cb.IsChecked = false;
                    cb.IsHitTestVisible = true;
                }
            }

            // Only the forwarded event depends on the version; it passes on the picker's sender
            // with null event args.
            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
            {
                if (OnPopupClosed != null)
                {
                    OnPopupClosed?.Invoke(sender, null);
                }
            }
        }

        private void ColorPicker_OnPickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
            {

                // The picker passes the picked Color as sender.
                var color = (Color)sender;

                // In select-all mode every LED shares this one brush.
                var brush2 = (SolidColorBrush)new BrushConverter().ConvertFromString(color.ToString());

                if (currentviewmodel.ColorSelectAll)
                {
                    foreach (var stcm in currentviewmodel.LedNumColor)
                    {
                        stcm.Ledcolor = brush2;
                        currentviewmodel.SetLinerGradientColor(Convert.ToInt32(stcm.Lednumber), color);
                    }
                }
                else
                {
                    foreach (var cb in ColorPanel.Children.OfType<CheckBox>())
                    {
                        if (cb.IsChecked.Value)
                        {
                            // Tag is 1-based and LedNumColor is 0-based, so Tag 18 updates
                            // LedNumColor[17]. Every LED on this panel also gets a gradient stop.
                            var lednum = Convert.ToInt32(cb.Tag);
                            currentviewmodel.LedNumColor[lednum - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(color.ToString());
                            currentviewmodel.SetLinerGradientColor(lednum, color);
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

            // In select-all mode the select-all box owns the picker, so the boxes it checks do not
            // reopen it.
            if (currentviewmodel.ColorSelectAll)
            {
                return;
            }

            var _cb = null as CheckBox;

            _cb = sender as CheckBox;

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

            // Even LEDs open the picker below, shifted left by 245 divided by UIScaling, which
            // gives -122.5 at 2.0. Odd LEDs open it above with no shift.
            if (num % 2 == 0)
            {
                _colorpickerhorizontaloffset = -245 / _uiscaling;

                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Bottom);
            }
            else
            {
                _colorpickerhorizontaloffset = 0 / _uiscaling;

                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Top);
            }

            ColorPicker.OpenColorPicker(sender, e);
            // Remembered so that closing the popup unchecks this box.
            mainCbColor = _cb;

        }

        /// <summary>
        /// When any LED is unchecked, select-all mode ends and the select-all box becomes clickable
        /// again, including during the popup-close reset.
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

            // Each check fires CbSelect_led, which returns early in select-all mode.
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

            if (currentviewmodel.CurrentDeviceVer == _mysticver)
            {
                _colorpickerhorizontaloffset = 0;

                // Unlike the LED boxes, the select-all picker always opens below with no shift.
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Bottom);
                ColorPicker.OpenColorPicker(sender, e);
                // The box stays unclickable until ColorPicker_OnPopupClosed restores it through
                // mainCbColor.
                _cb.IsHitTestVisible = false;

                mainCbColor = _cb;
            }
        }        
    }
}
