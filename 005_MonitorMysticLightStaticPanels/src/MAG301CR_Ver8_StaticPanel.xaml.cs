/*
 * Lets the user pick any of 24 LED checkboxes, or all of them at once, and writes the colour
 * chosen in a shared picker into the window view model. The view model is taken from DataContext
 * on load; until then the selection handlers return early. Checking an LED moves the picker
 * according to that LED's number and opens it. Each colour change goes to every checked LED, or to
 * all colour models when select-all is on, and closing the picker unchecks everything. Colour
 * writes and the close notification happen only while the view model's device version equals this
 * panel's version.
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
    /// StaticPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MAG301CR_Ver8_StaticPanel : UserControl, IStaticPanel
    {
        public event RoutedEventHandler OnLogoLightSwitch;

        public event RoutedEventHandler OnPopupClosed;

        private WindowViewModel currentviewmodel = null;

        /// <summary>
        /// Stored unscaled; the getter divides by UIScaling, so -245 at a scaling of 1.25 gives
        /// -196.
        /// </summary>
        private double _colorpickerhorizontaloffset = -245; //현재 색상 선택기 위치를 변경할 수 있는 부분을 제공하지 않기 때문에 추가함
        public double ColorPickerHorizontalOffset { get => _colorpickerhorizontaloffset / _uiscaling; }

        private PlacementMode _colorpickerplacement = PlacementMode.Bottom; //현재 색상 선택기 위치를 변경할 수 있는 부분을 제공하지 않기 때문에 추가함
        public PlacementMode ColorPickerPlacement { get => _colorpickerplacement; }

        private GradientColorDirection _colordirection = GradientColorDirection.Circle;
        public GradientColorDirection ColorDirection { get => _colordirection; }

        private NuvotonVer _mysticver = NuvotonVer.V8;
        public NuvotonVer MysticVer { get => _mysticver; }

        private int _maxmizegradientcount = 24;
        public int MaxmizeGradientCount { get => _maxmizegradientcount; }

        /// <summary>
        /// Divisor for ColorPickerHorizontalOffset, so it must be set before an LED is picked for
        /// the placement to use it.
        /// </summary>
        private double _uiscaling = 1.0;
        public double UIScaling { get => _uiscaling; set => _uiscaling = value; }

        private System.Windows.Controls.CheckBox mainCbColor = null;

        private ColorPickerControl ColorPicker;

        public MAG301CR_Ver8_StaticPanel()
        {
            InitializeComponent();
            // The picker comes from GetInstance and its events also fire when other panels use it,
            // which is why the handlers compare device versions first.
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += PickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPickerPopup_Closed;
        }

        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            // While select-all is on, the boxes checked by RbColorSelectAll_Checked must not move
            // or reopen the picker one by one.
            if (currentviewmodel == null || currentviewmodel.ColorSelectAll)
                return;

            CheckBox cb = sender as CheckBox;
            // Tag holds the 1-based LED number. It falls into four groups of six: LED 9 gives
            // offset 20 with Top, and LED 15 gives -245 with Top. A tag above 24 matches no branch
            // and keeps the previous placement.
            int index = Convert.ToInt32(cb.Tag);

            //Index 1~6(24핀 기준) 선택시
            //기본 조정
            if (index <= 6)
            {
                _colorpickerhorizontaloffset = 20;
                _colorpickerplacement = PlacementMode.Bottom;
            }
            //Index 7~12(24핀 기준) 선택시
            else if(index >= 7 && index <= 12)
            {
                _colorpickerhorizontaloffset = 20;
                _colorpickerplacement = PlacementMode.Top;
            }
            //Index 13~18(24핀 기준) 선택시
            else if (index >= 13 && index <= 18)
            {
                _colorpickerhorizontaloffset = -245;
                _colorpickerplacement = PlacementMode.Top;
            }
            //Index 19~24(24핀 기준) 선택시
            else if (index >= 19 && index <= 24)
            {
                _colorpickerhorizontaloffset = -245;
                _colorpickerplacement = PlacementMode.Bottom;
            }
            // Placement must be set before opening, since the picker is shared and keeps whatever
            // placement was set last.
            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
            ColorPicker.OpenColorPicker(sender, e);
            // Remembered so the close handler can re-enable and uncheck this box.
            mainCbColor = cb;
        }

        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            // Unchecking any LED ends select-all and makes the select-all box clickable again
            // after RbColorSelectAll_Checked disabled it.
            if (currentviewmodel.ColorSelectAll)
            {
                currentviewmodel.ColorSelectAll = false;
                RbColorSelectAll.IsHitTestVisible = true;
            }
        }

        //ColorPicker팝업이 닫힐 때 모든 파트의 활성화를 유지한다.
        private void ColorPickerPopup_Closed(object sender, EventArgs e)
        {
            if (mainCbColor != null)
            {
                mainCbColor.IsHitTestVisible = true;
                mainCbColor.IsChecked = false;
            }

            // Each uncheck here raises CbUnSelect_led, so closing after a select-all also clears
            // ColorSelectAll.
            foreach (System.Windows.Controls.CheckBox temp in ColorPanel.Children.OfType<CheckBox>())
            {
                if (temp.IsChecked.Value)
                {
                    temp.IsChecked = false;
                    temp.IsHitTestVisible = true;
                }
            }

            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
                OnPopupClosed?.Invoke(sender, null);
        }

        private void PickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
            {
                // The picker passes the chosen Color itself as sender.
                System.Windows.Media.Color selectedColor = (System.Windows.Media.Color)sender;

                // Builds the brush by converting the colour's string form back through
                // BrushConverter.
                SolidColorBrush select_Brush = (SolidColorBrush)new BrushConverter().ConvertFromString(selectedColor.ToString());

                if (currentviewmodel.ColorSelectAll == true)
                {
                    foreach (StaticColorModel temp in currentviewmodel.LedNumColor)
                    {
                        temp.Ledcolor = select_Brush;
                    }
                    foreach (GradientColorModel temp in currentviewmodel.LedGradientNumColor)
                    {
                        // Start and stop are both set, so each gradient becomes a flat colour.
                        temp.StartColor = selectedColor;
                        temp.StopColor = selectedColor;
                    }
                }
                else
                {
                    foreach (System.Windows.Controls.CheckBox temp in ColorPanel.Children.OfType<CheckBox>())
                    {
                        if (temp.IsChecked.Value)
                        {
                            int index = Convert.ToInt32(temp.Tag);
                            // Tags are 1-based, so Led5 writes LedNumColor[4], while
                            // SetCircleGradientColor is given the 1-based number.
                            currentviewmodel.LedNumColor[index - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(selectedColor.ToString());
                            currentviewmodel.SetCircleGradientColor(index, selectedColor);
                        }

                    }

                }
            }
        }

        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
                return;

            // Each check raises CbSelect_led, which returns early only if ColorSelectAll is
            // already true.
            foreach (System.Windows.Controls.CheckBox temp in ColorPanel.Children.OfType<CheckBox>())
            {
                if (temp != null)
                {
                    temp.IsChecked = true;
                }
            }

            CheckBox cb = sender as CheckBox;

            // Transparent is taken to mean no colour has been picked yet, so red is shown instead.
            if (ColorPicker.LastSelectedColor == System.Windows.Media.Colors.Transparent)
            {
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(System.Windows.Media.Colors.Red.ToString());
            }
            else
            {
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(ColorPicker.LastSelectedColor.ToString());
            }

            if (currentviewmodel.CurrentDeviceVer == _mysticver)
            {
                // Reuses whatever offset and placement the last LED selection left, which starts
                // at -245 with Bottom.
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
                ColorPicker.OpenColorPicker(sender, e);
                // Disabled while the picker is open; ColorPickerPopup_Closed re-enables it through
                // mainCbColor.
                cb.IsHitTestVisible = false;
                mainCbColor = cb;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Every handler reads currentviewmodel, so they depend on DataContext being a
            // WindowViewModel when the control loads.
            currentviewmodel = (WindowViewModel)DataContext;
        }
    }
}
