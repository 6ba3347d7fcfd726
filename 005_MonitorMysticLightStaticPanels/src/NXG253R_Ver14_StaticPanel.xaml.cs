/*
 * Follows the same pick-and-colour flow with fourteen LED boxes. Here the popup position depends
 * on the box: even-numbered boxes open the picker below them with no shift, and odd-numbered boxes
 * open it above them, shifted left by 245 scaled units. Picked colours go into the view model's
 * brush list and, through SetLinerGradientColor, into its single-line gradient, keyed by LED
 * number. When the picker closes, the box that opened it and every checked LED box are cleared.
 * Colour changes are applied, and OnPopupClosed is raised, only when the view model's device
 * version is V14.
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
    /// NXG253R_Ver14_StaticPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NXG253R_Ver14_StaticPanel : UserControl ,IStaticPanel
    {
        public event RoutedEventHandler OnLogoLightSwitch;
        public event RoutedEventHandler OnPopupClosed;

        WindowViewModel currentviewmodel;
        CheckBox mainCbColor;
        ColorPickerControl ColorPicker;
        // ColorPickerPopup의 Offset설정
        double _colorpickerhorizontaloffset;
        //Chat에서 Color선택창을 호출할때 사용하는 Placement
        PlacementMode _colorpickerplacement = PlacementMode.Bottom;
        //Gradient mode Gradient 연출방향
        //NXG253은 단방향 Gradient연출만 가능
        GradientColorDirection _colordirection = GradientColorDirection.LeftToRight;
        //Gradient mode 연출 Device Version
        NuvotonVer _mysticver = NuvotonVer.V14;
        //최대 Color Gradient 연출 개수
        int _maxmizegradientcount = 13;
        //UI 화면비율
        double _uiscaling = 1;

        /// <summary>
        /// Divides the raw offset by the scaling at read time. The callers set the raw value just
        /// before reading, so -245 at scaling 1.5 gives about -163.3.
        /// </summary>
        public double ColorPickerHorizontalOffset { get => _colorpickerhorizontaloffset / _uiscaling; }
        public PlacementMode ColorPickerPlacement { get => _colorpickerplacement; }
        public GradientColorDirection ColorDirection { get => _colordirection; }
        public NuvotonVer MysticVer { get => _mysticver; }
        public int MaxmizeGradientCount { get => _maxmizegradientcount; }
        public double UIScaling
        {
            get
            {
                return _uiscaling;
            }
            set
            {
                _uiscaling = value;
            }
        }
        /// <summary>
        /// Subscribes to the shared picker, which also serves other panels, hence the version
        /// checks in the handlers.
        /// </summary>
        public NXG253R_Ver14_StaticPanel()
        {
            InitializeComponent();

            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += ColorPicker_OnPickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPicker_OnPopupClosed;
        }

        /// <summary>
        /// mainCbColor is whichever box last opened the picker, either an LED box or the select-all
        /// box. It is made clickable and unchecked before the LED boxes are cleared.
        /// </summary>
        private void ColorPicker_OnPopupClosed(object sender, EventArgs e)
        {
            if (mainCbColor != null)
            {
                mainCbColor.IsHitTestVisible = true;
                mainCbColor.IsChecked = false;
            }

            foreach (var item in ColorPanel.Children.OfType<CheckBox>())
            {
                // 체크된 Element는 초기화 해준다.
                if (item.IsChecked == true)
                {
                    // Each uncheck raises CbUnSelect_led, which ends select-all mode on the view
                    // model.
                    item.IsChecked = false;
                    item.IsHitTestVisible = true;
                }
            }

            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
            {
                OnPopupClosed?.Invoke(sender, null);
            }
        }

        /// <summary>
        /// The sender is the picked Color. In select-all mode every LedNumColor entry is updated
        /// using its own Lednumber. Otherwise only the checked boxes are updated, using their Tags.
        /// </summary>
        private void ColorPicker_OnPickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == _mysticver)
            {
                var colorPickerColor = (Color)sender;
                var colorPickerBrush = (SolidColorBrush)new BrushConverter().ConvertFromString(colorPickerColor.ToString());

                if (currentviewmodel.ColorSelectAll)
                {
                    //ColorPicker로 선택한 Color의 Alpha값을 Checkbox의 Background에 표시해준다.
                    foreach (var item in currentviewmodel.LedNumColor)
                    {
                        item.Ledcolor = colorPickerBrush;
                        currentviewmodel.SetLinerGradientColor(Convert.ToInt32(item.Lednumber), colorPickerColor);
                    }
                }
                else
                {
                    foreach (var item in ColorPanel.Children.OfType<CheckBox>())
                    {
                        if (item.IsChecked == true)
                        {
                            // Tag "5" updates LedNumColor[4] and gradient position 5.
                            int LedNumber = Convert.ToInt32(item.Tag);
                            //ColorPicker로 선택한 Color의 Alpha값을 Checkbox의 Background에 표시해준다.
                            currentviewmodel.LedNumColor[LedNumber - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(colorPickerColor.ToString());
                            currentviewmodel.SetLinerGradientColor(LedNumber, colorPickerColor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Tag's parity chooses the popup side. Tag "4" gives offset 0 and Bottom, and Tag "7"
        /// gives -245 / scaling and Top. A Tag that cannot be converted returns without opening the
        /// picker. A null Tag converts to 0 and counts as even.
        /// </summary>
        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null || currentviewmodel.ColorSelectAll)
            {
                return;
            }

            CheckBox cb = sender as CheckBox;
            int LedNumber = 0;

            try
            {
                LedNumber = Convert.ToInt32(cb.Tag);
            }
            catch
            {
                return;
            }

            if(LedNumber % 2 == 0)
            {
                _colorpickerhorizontaloffset = 0;
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Bottom);
            }
            else
            {
                _colorpickerhorizontaloffset = -245;
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Top);
            }
            // Ignored if the picker is already open, though the box stays checked and will take
            // the next colour.
            ColorPicker.OpenColorPicker(sender, e);
            mainCbColor = cb;
        }

        /// <summary>
        /// Unchecking any LED box while select-all mode is on ends that mode and re-enables the
        /// select-all box.
        /// </summary>
        void CbUnSelect_led(object sender, RoutedEventArgs e) // CB Led Checkbox의 Unchecked Event
        {
            // ColorSelectAll 버튼이 Display상태일 때는 LED Checkbox의 Unchecked Event 발생시 ColorSelectAll 버튼을 void 상태로 변경해준다.
            if (currentviewmodel.ColorSelectAll)
            {
                currentviewmodel.ColorSelectAll = false;
                RbColorSelectAll.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// Checking each LED box raises CbSelect_led, which returns without opening the picker only
        /// while the view model's ColorSelectAll is true.
        /// </summary>
        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
            {
                return;
            }
            //모든 Element를 Checked상태로 변경해준다.
            foreach (var item in ColorPanel.Children.OfType<CheckBox>())
            {
                if (item != null)
                {
                    item.IsChecked = true;
                }
            }

            CheckBox cb = sender as CheckBox;
            // Chat에서CheckBox의 Background를 가져와서 최초 Color가 선택되었을 때 ColorPicker의 색을 표시하는데 
            // DataBinding을 Color로 할 경우 Background값이 Color#XXXXXXXX가 되어서 DataBinding을 Brush로 하고 현재 Color를 가져온다.
            if(ColorPicker.LastSelectedColor == Colors.Transparent)
            {
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Green.ToString());
            }
            else
            {
                cb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(ColorPicker.LastSelectedColor.ToString());
            }

            if (currentviewmodel.CurrentDeviceVer == _mysticver)
            {
                //ColorSelectAll 이벤트 발생시는 우측방향으로 Picker Popup Form이 표시되도록 한다.
                _colorpickerhorizontaloffset = 0;
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Bottom);
                ColorPicker.OpenColorPicker(sender, e);
                // Blocks further clicks on the select-all box until ColorPicker_OnPopupClosed
                // restores it.
                cb.IsHitTestVisible = false;
                mainCbColor = cb;
            }
        }

        /// <summary>
        /// A null DataContext leaves the field null, so the handlers that test it return early.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            currentviewmodel = (WindowViewModel)DataContext;
        }
    }
}
