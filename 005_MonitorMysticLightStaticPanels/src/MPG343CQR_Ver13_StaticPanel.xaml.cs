/*
 * Lets the user pick monitor LEDs, a shield zone or all of them, then applies the colour chosen in
 * a shared picker to the view model's per-LED settings. Checking a box in ColorPanel sets the
 * picker's offset and placement, opens it, and remembers that box in mainCbColor. Each colour
 * change from the picker is written to every checked box's LED entry, or to all entries in
 * select-all mode. Closing the popup unchecks every box, which also leaves select-all mode through
 * CbUnSelect_led. The view model is only read after Loaded, and every picker callback acts only
 * for the V13 device version.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using MysticLightLibrary;
using Command = MysticLightLibrary.Command;

namespace MonitorMysticLight.StaticPanels
{
    /// <summary>
    /// Interaction logic for MPG343CQR_Ver13_StaticPanel.xaml
    /// </summary>
    public partial class MPG343CQR_Ver13_StaticPanel : UserControl , IStaticPanel
    {
        /// <summary>
        /// Obtained from ColorPickerControl.GetInstance rather than created here, so this panel
        /// only positions, opens and listens to it.
        /// </summary>
        private ColorPickerControl ColorPicker;

        public MPG343CQR_Ver13_StaticPanel()
        {
            InitializeComponent();           
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += ColorPicker_OnPickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPicker_OnPopupClosed;           
        }



        /// <summary>
        /// Unchecking the boxes here lets the next click raise Checked again, and each uncheck also
        /// runs CbUnSelect_led.
        /// </summary>
        private void ColorPicker_OnPopupClosed(object sender, EventArgs e)
        {
            if( mainCbColor != null)
            {
                // Undoes the hit-test block set when the picker was opened from this box.
                mainCbColor.IsHitTestVisible = true;
                mainCbColor.IsChecked = false;
            }

            
            foreach (var checkbox in this.ColorPanel.Children.OfType<CheckBox>())
            {
                if (checkbox.IsChecked.Value)
                {
                    checkbox.IsChecked = false;
                    checkbox.IsHitTestVisible = true;
                }
            }
            

            // Forwarded only for the V13 version, and only when something has subscribed.
            if( currentviewmodel?.CurrentDeviceVer == Command.NuvotonVer.V13 && OnPopupClosed != null)
            {
                OnPopupClosed?.Invoke(sender,null);
            }
        }

        

        private void ColorPicker_OnPickerColorChanged(object sender, EventArgs e)
        {
            if( currentviewmodel?.CurrentDeviceVer == Command.NuvotonVer.V13)
            {
                // The picker passes the new Color itself as sender.
                var pickercolor = (Color)sender;
                // Color.ToString gives a "#AARRGGBB" string, which BrushConverter parses back into
                // a SolidColorBrush.
                var colorbrush = (SolidColorBrush)new BrushConverter().ConvertFromString(pickercolor.ToString());

                // In select-all mode, one brush is shared by every LED entry. Start and stop are
                // set equal, so each gradient becomes a solid colour.
                if (currentviewmodel.ColorSelectAll)
                {
                   
                   foreach(var item in currentviewmodel.LedNumColor)
                   {
                     item.Ledcolor = colorbrush;
                   }
                   

                    foreach (var item in currentviewmodel.LedGradientNumColor)
                    {
                        item.StartColor = pickercolor;
                        item.StopColor = pickercolor;
                       
                    }

                }
                else
                {
                    foreach (var checkbox in this.ColorPanel.Children.OfType<CheckBox>())
                    {
                        if (checkbox.IsChecked.Value)
                        {                           
                           // Tag is the 1-based LED number, so Tag 5 writes LedNumColor[4].
                           int ledno = Convert.ToInt32(checkbox.Tag);                   
                           // The shield (Tag 21) gets only the static brush. LEDs 1 to 20 also
                           // pass their 1-based number to SetMultiGradientColor.
                           if (ledno == DragonShieldLEDNumber)
                           {                               
                               currentviewmodel.LedNumColor[ledno - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(pickercolor.ToString());
                           }
                           else
                           {
                                currentviewmodel.LedNumColor[ledno - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(pickercolor.ToString());
                                currentviewmodel.SetMultiGradientColor(ledno, pickercolor);                                
                            }

                        }
                    }
                }
            }
           
        }

        /// <summary>
        /// The box that last opened the picker, reset when the popup closes.
        /// </summary>
        private CheckBox mainCbColor;

        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            // Skipped in select-all mode, so that RbColorSelectAll_Checked checking every box does
            // not reopen the picker once per box.
            if (currentviewmodel == null || currentviewmodel.ColorSelectAll)
                return;

            CheckBox cb = sender as CheckBox;

            int ledno = 0;
            try
            {
                // A Tag that does not convert to an int leaves the picker closed.
                ledno = Convert.ToInt32(cb.Tag);
            }
            catch
            {
                return;
            }
            
            // Even LEDs open the picker below at offset 0. Odd LEDs open it above, shifted 245
            // left, so LED 7 gives Top and -245. The field is set first because the call reads it
            // back through ColorPickerHorizontalOffset.
            if (ledno % 2 == 0)
            {
                _pickerhorizontaloffset = 0;
                this.ColorPicker.SetColorPickerPlacement(this.ColorPickerHorizontalOffset, PlacementMode.Bottom);
            }
            else
            {
                _pickerhorizontaloffset = -245;
                this.ColorPicker.SetColorPickerPlacement(this.ColorPickerHorizontalOffset, PlacementMode.Top);
            }

            this.ColorPicker.OpenColorPicker(sender, e);
            mainCbColor = cb;          

        }

        /// <summary>
        /// Fires when the popup-close reset unchecks the boxes, so select-all mode ends and
        /// RbColorSelectAll becomes clickable again.
        /// </summary>
        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            if( currentviewmodel.ColorSelectAll)
            {
                currentviewmodel.ColorSelectAll = false;
                RbColorSelectAll.IsHitTestVisible = true;
            }
        }
        /// <summary>
        /// No setter, so the direction stays LeftToRight.
        /// </summary>
        GradientColorDirection _colorDirection = GradientColorDirection.LeftToRight;

        public GradientColorDirection ColorDirection
        {
            get
            {
                return _colorDirection;
            }
        }

        public Command.NuvotonVer MysticVer
        {
            get
            {
                return Command.NuvotonVer.V13;
            }
        }

        private double _pickerhorizontaloffset = 0;
        public double ColorPickerHorizontalOffset
        {
            get
            {
                return this._pickerhorizontaloffset;
            }
        }

        PlacementMode _colorPickerplacement = PlacementMode.Top;
        public PlacementMode ColorPickerPlacement
        {
            get
            {
                return _colorPickerplacement;
            }
        }

        /// <summary>
        /// Equals the nineteen Gradient rectangles in the layout.
        /// </summary>
        int _maxmizeGradientCount = 19;
        public int MaxmizeGradientCount
        {
            get
            {
                return _maxmizeGradientCount;
            }
        }

        /// <summary>
        /// Tag of LedDragonShield, so LedNumColor needs at least 21 entries for index 20.
        /// </summary>
        const int DragonShieldLEDNumber = 21;

        const Command.NuvotonVer _mysticver = Command.NuvotonVer.V13;

        /// <summary>
        /// Null until Loaded, and handlers that check it return early before then.
        /// </summary>
        private WindowViewModel currentviewmodel = null;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.currentviewmodel = (WindowViewModel)this.DataContext;
        }

        public event RoutedEventHandler OnLogoLightSwitch;

        public event RoutedEventHandler OnPopupClosed;

        void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
                return;
            

            // Checks every LED and shield box, so the colour handler and the popup-close reset
            // treat all of them as selected.
            foreach (CheckBox cb in this.ColorPanel.Children.OfType<CheckBox>())
            {
                if( cb != null)
                  cb.IsChecked = true;
            }            

            CheckBox scb = sender as CheckBox;

            // A transparent last colour counts as no colour chosen yet, so the preview shows red.
            if ( this.ColorPicker.LastSelectedColor == Colors.Transparent)
            {
                scb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Red.ToString());
            }
            else
            {
                scb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(this.ColorPicker.LastSelectedColor.ToString());
            }                    

            if (currentviewmodel.CurrentDeviceVer == Command.NuvotonVer.V13)
            {
                _pickerhorizontaloffset = 0;
                this.ColorPicker.SetColorPickerPlacement(this.ColorPickerHorizontalOffset, PlacementMode.Top); 

                this.ColorPicker.OpenColorPicker(sender, e);

                // Blocks clicks while the picker is open. ColorPicker_OnPopupClosed restores them
                // through mainCbColor.
                scb.IsHitTestVisible = false;

                
                mainCbColor = scb;
            }
                
                              

        }

        double _uiscaling = 1;
        public double UIScaling
        {
            set
            {
                 _uiscaling = value;
            }
            get
            {
                return this._uiscaling;
            }
        }

        /// <summary>
        /// Unlike CbSelect_led, the shield does not depend on its tag: it always opens the picker
        /// above, at offset 0.
        /// </summary>
        void LedDragonShield_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null || currentviewmodel.ColorSelectAll)
                return;             

            CheckBox cb = sender as CheckBox;

            _pickerhorizontaloffset = 0;
            this.ColorPicker.SetColorPickerPlacement(this.ColorPickerHorizontalOffset, PlacementMode.Top);

            this.ColorPicker.OpenColorPicker(sender, e);
          
            mainCbColor = cb;
        }


    }
}
