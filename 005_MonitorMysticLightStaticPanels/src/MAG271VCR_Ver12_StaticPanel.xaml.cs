/*
 * Lets the user tick LED checkboxes, or the select-all box, and opens the shared colour picker
 * next to them. The picker's colour events then write brushes and gradient colours into the
 * WindowViewModel, which is taken from DataContext on load. Both picker handlers act only while
 * the view model's current device version is V12, because other panels also subscribe to the same
 * picker instance. Closing the popup unticks the LED boxes. Through the Unchecked handler, that
 * also ends select-all mode. The handlers dereference the view model, so they rely on Loaded
 * having run first.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using MysticLightLibrary.Command;

namespace MonitorMysticLight.StaticPanels
{
    public partial class MAG271VCR_Ver12_StaticPanel : UserControl, IStaticPanel
    {
        private GradientColorDirection _colorDirection = GradientColorDirection.LeftToRight;
        public GradientColorDirection ColorDirection { get { return _colorDirection; } }

        private ColorPickerControl ColorPicker;

        private PlacementMode _colorPickerplacement = PlacementMode.Top;
        private WindowViewModel currentviewmodel;

        private CheckBox mainCbColor;
        private const NuvotonVer _mysticver = NuvotonVer.V12;
        public NuvotonVer MysticVer { get { return _mysticver; } }


        private double _pickerhorizontaloffset;
        public double ColorPickerHorizontalOffset { get { return _pickerhorizontaloffset; } }
        public PlacementMode ColorPickerPlacement { get { return _colorPickerplacement; } }

        private int _maxmizeGradientCount = 8;
        public int MaxmizeGradientCount { get { return _maxmizeGradientCount; } }

        public event RoutedEventHandler OnLogoLightSwitch;
        public event RoutedEventHandler OnPopupClosed;

        private double _uiscaling = 1;
        public double UIScaling { get { return _uiscaling; } set { _uiscaling = value; } }

        public MAG271VCR_Ver12_StaticPanel()
        {
            InitializeComponent();

            // GetInstance returns the picker that is shared with other panels. Its events reach
            // this panel even while another panel is active, and the version checks in the
            // handlers filter those out.
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += ColorPicker_OnPickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPicker_OnPopupClosed;
        }

        private void ColorPicker_OnPopupClosed(object sender, EventArgs e)
        {
            // restore main color checkbox hit test
            if (mainCbColor != null)
            {
                // Makes the box that opened the picker clickable again. The select-all box was
                // made unclickable while the popup was open.
                mainCbColor.IsHitTestVisible = true;
                mainCbColor.IsChecked = false;
            }

            // restore checked checkbox to unchecked

            foreach (CheckBox ledcb in ColorPanel.Children.OfType<CheckBox>())
            {
                if (ledcb.IsChecked.Value)
                {
                    // Unticking raises Unchecked, so CbUnSelect_led runs here and clears
                    // ColorSelectAll if it was set.
                    ledcb.IsChecked = false;
                    ledcb.IsHitTestVisible = true;
                }
            }
            if (currentviewmodel?.CurrentDeviceVer == NuvotonVer.V12)
            {
                if (OnPopupClosed != null)
                {
                    OnPopupClosed(sender, null);
                }
            }
        }

        private void ColorPicker_OnPickerColorChanged(object sender, EventArgs e)
        {
            // disable when other panel active
            if (currentviewmodel?.CurrentDeviceVer == NuvotonVer.V12)
            {
                // The picker passes the chosen Color as sender. Its text form (#AARRGGBB), run
                // through BrushConverter, gives a SolidColorBrush of the same colour.
                Color selectedcolor = (Color)sender;
                var colorBrush = (SolidColorBrush)new BrushConverter().ConvertFromString(selectedcolor.ToString());
                if (currentviewmodel.ColorSelectAll)
                {
                    foreach (var led in currentviewmodel.LedNumColor)
                    {
                        led.Ledcolor = colorBrush;
                    }

                    // In select-all mode each gradient gets the same start and stop colour, so it
                    // shows as a solid colour.
                    foreach (var gradient in currentviewmodel.LedGradientNumColor)
                    {
                        gradient.StartColor = selectedcolor;
                        gradient.StopColor = selectedcolor;
                    }
                }
                else
                {
                    foreach (CheckBox ledcb in ColorPanel.Children.OfType<CheckBox>())
                    {
                        if (ledcb.IsChecked.Value)
                        {
                            // Tags run from 1 to 9 in the markup, but LedNumColor is zero-based,
                            // so Tag 3 writes index 2. SetMultiGradientColor takes the 1-based
                            // number.
                            int lednum = Convert.ToInt32(ledcb.Tag);
                            currentviewmodel.LedNumColor[lednum - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(selectedcolor.ToString());

                            currentviewmodel.SetMultiGradientColor(lednum, selectedcolor);
                        }
                    }
                }
            }
        }

        private void CbSelect_led(object sender, RoutedEventArgs e)
        {

            if (currentviewmodel == null) return;
            // Ticks made while ColorSelectAll is set open no picker.
            if (currentviewmodel.ColorSelectAll) return;
            var checkbox = sender as CheckBox;

            // Offsets the picker by the box's distance from a top margin of 51. A box with
            // Margin.Top 20 gives an offset of 31, and one with 60 gives -9.
            int calccolorpickoffset = 51 - (int)checkbox.Margin.Top; // 51 from Margin Top
            ColorPicker.ColorPickerVerticalOffset = calccolorpickoffset;
            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
            ColorPicker.OpenColorPicker(sender, e);
            // Remembered so that closing the popup can untick it and restore its hit testing.
            mainCbColor = checkbox;
        }

        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            // Unticking any LED ends select-all mode and makes the select-all box clickable again.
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
            if (currentviewmodel == null) return;

            foreach (CheckBox ledcb in ColorPanel.Children.OfType<CheckBox>())
            {
                if (ledcb != null) ledcb.IsChecked = true;

            }

            var cb = sender as CheckBox;

            // Transparent stands for no colour picked yet, so the preview background falls back to
            // red.
            if (ColorPicker.LastSelectedColor == Colors.Transparent)
            {
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Red.ToString());
            }
            else
            {
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(ColorPicker.LastSelectedColor.ToString());
            }

            if (currentviewmodel.CurrentDeviceVer == NuvotonVer.V12)
            {
                // Unlike the single LEDs, the select-all box opens the picker below itself with no
                // vertical offset.
                ColorPicker.ColorPickerVerticalOffset = 0;
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Bottom);
                ColorPicker.OpenColorPicker(sender, e);
                // Blocked so the box can't be unticked while the picker is open.
                // ColorPicker_OnPopupClosed restores it.
                cb.IsHitTestVisible = false;
                mainCbColor = cb;
            }
        }
    }
}
