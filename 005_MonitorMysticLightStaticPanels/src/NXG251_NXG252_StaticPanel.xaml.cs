/*
 * Lets the user pick one of seven LED checkboxes on the monitor picture, or all of them through
 * the select-all checkbox, and opens the shared popup colour picker beside the chosen box. Colours
 * reported by the picker are written into the view model's per-LED brush list and gradient colour
 * entries. When the popup closes, every checked LED box is cleared so the next pick starts empty.
 * The view model is taken from DataContext only once the control has loaded. Because the picker
 * instance is shared with other panels, its colour changes are applied, and OnPopupClosed is
 * raised, only when the view model's current device version equals this panel's version.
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
    /// NXG251_NXG252_StaticPanel.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NXG251_NXG252_StaticPanel : UserControl ,IStaticPanel
    {
        /// <summary>
        /// Raised when the logo light toggle is clicked, passing the button and its click arguments
        /// through unchanged.
        /// </summary>
        public event RoutedEventHandler OnLogoLightSwitch;
        /// <summary>
        /// Raised after the shared picker closes, and only when the view model's device version
        /// matches MysticVer.
        /// </summary>
        public event RoutedEventHandler OnPopupClosed;


        /// <summary>
        /// Set in UserControl_Loaded and null before then.
        /// </summary>
        WindowViewModel currentviewmodel;
        CheckBox mainCbColor;
        /// <summary>
        /// The single shared picker from ColorPickerControl.GetInstance, so other panels receive
        /// the same events.
        /// </summary>
        ColorPickerControl ColorPicker;
        // ColorPickerPopup의 Offset설정
        double _colorpickerhorizontaloffset = -245;
        //Chat에서 Color선택창을 호출할때 사용하는 Placement
        PlacementMode _colorpickerplacement = PlacementMode.Bottom;
        //Gradient mode Gradient 연출방향
        GradientColorDirection _colordirection = GradientColorDirection.UpToDown;
        //Gradient mode 연출 Device Version
        NuvotonVer _mysticver = NuvotonVer.V2;
        //최대 Color Gradient 연출 개수
        int _maxmizegradientcount = 6;
        //UI 화면비율
        double _uiscaling = 1;
        /// <summary>
        /// Recomputed on every read from the select-all state, and divided by the UI scaling
        /// because the popup is not scaled. Example: with scaling 1.25, select-all gives -215 /
        /// 1.25 = -172 and a single LED gives -245 / 1.25 = -196. Before the view model is set, it
        /// returns the last stored value, which starts at -245.
        /// </summary>
        public double ColorPickerHorizontalOffset
        {
            get
            {
                if (currentviewmodel != null)
                {
                    // 단색 연출과 Gradient color연출을 구분해서 ColorPickerHorizontalOffset의 값을 다르게 가진다.
                    if (currentviewmodel.ColorSelectAll)
                    {
                        // 설정되어 있는 UIScaling 비율은 Popup창에서 Scaling되지 않기 때문에 비율을 다시 나눠준다.
                        _colorpickerhorizontaloffset = -215 / _uiscaling;
                    }
                    else
                    {
                        // 설정되어 있는 UIScaling 비율은 Popup창에서 Scaling되지 않기 때문에 비율을 다시 나눠준다.
                        _colorpickerhorizontaloffset = -245 / _uiscaling;
                    }
                }
                return _colorpickerhorizontaloffset;
            }
        }
        public PlacementMode ColorPickerPlacement { get => _colorpickerplacement; }
        public GradientColorDirection ColorDirection { get => _colordirection; }
        public NuvotonVer MysticVer { get => _mysticver; }
        public int MaxmizeGradientCount { get => _maxmizegradientcount; }
        /// <summary>
        /// Used as a divisor in ColorPickerHorizontalOffset, so it must not be zero, or the offset
        /// becomes infinite.
        /// </summary>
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
        /// Every panel built subscribes to the same shared picker, which is why the handlers below
        /// compare device versions before acting.
        /// </summary>
        public NXG251_NXG252_StaticPanel()
        {
            InitializeComponent();

            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += PickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPickerPopup_Closed;
        }

        #region NXG251_NXG252 정적인 색상 연출 컨트롤 함수
        /// <summary>
        /// In select-all mode RbColorSelectAll_Checked opens the picker itself, so this handler
        /// returns. Otherwise it opens the picker under the box just checked. If the picker is
        /// already open, OpenColorPicker ignores the call, but the box stays checked and will also
        /// take the next picked colour.
        /// </summary>
        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
            {
                return;
            }
            // ColorSelectAll 버튼이 클릭되었을 때는 Popup이 생성되지 않도록 한다.
            if (currentviewmodel.ColorSelectAll)
            {
                return;
            }
            
            CheckBox cb = sender as CheckBox;

            // OpenColorPicker reads the stored offset and placement, so they must be set first.
            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
            ColorPicker.OpenColorPicker(sender, e);
            mainCbColor = cb;
        }

        /// <summary>
        /// Makes the select-all box clickable again, after RbColorSelectAll_Checked disabled it,
        /// then unchecks the LED boxes.
        /// </summary>
        private void ColorPickerPopup_Closed(object sender, EventArgs e)
        {
            RbColorSelectAll.IsHitTestVisible = true;

            foreach (var item in NXGColorSubPanel.Children.OfType<CheckBox>())
            {
                // 체크된 Element는 초기화 해준다.
                if (item.IsChecked == true)
                {
                    // Each uncheck raises CbUnSelect_led, which switches the view model's
                    // ColorSelectAll off if it was on.
                    item.IsChecked = false;
                    item.IsHitTestVisible = true;
                }
            }
            if (currentviewmodel?.CurrentDeviceVer == MysticVer)
            {
                OnPopupClosed?.Invoke(sender, null);
            }
        }

        /// <summary>
        /// The sender is the picked Color itself. In select-all mode every LED brush and every
        /// gradient entry gets that colour as both its start and stop. Otherwise only the checked
        /// boxes are updated.
        /// </summary>
        private void PickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == MysticVer)
            {
                var colorPickerColor = (Color)sender;
                // The brush is built by parsing the colour's hex string, for example "#FF00FF00",
                // into a SolidColorBrush.
                var colorPickerBrush = (SolidColorBrush)new BrushConverter().ConvertFromString(colorPickerColor.ToString());


                if (currentviewmodel.ColorSelectAll)
                {
                    //ColorPicker로 선택한 Color의 Alpha값을 Checkbox의 Background에 표시해준다.
                    foreach (var item in currentviewmodel.LedNumColor)
                    {
                        item.Ledcolor = colorPickerBrush;
                    }
                    //직전에 선택된 Color로 Gradient Color내의 모든 Color를 변경해준다.
                    foreach (var item in currentviewmodel.LedGradientNumColor)
                    {
                        item.StartColor = colorPickerColor;
                        item.StopColor = colorPickerColor;
                    }
                }
                else
                {
                    foreach (var item in NXGColorSubPanel.Children.OfType<CheckBox>())
                    {
                        if (item.IsChecked == true)
                        {
                            // The XAML Tag is the string "1" to "7". Numbering is 1-based, so Tag
                            // "3" updates LedNumColor[2] and calls SetMultiGradientColor(3,
                            // colour).
                            int LedNumber = Convert.ToInt32(item.Tag);

                            //ColorPicker로 선택한 Color의 Alpha값을 Checkbox의 Background에 표시해준다.
                            currentviewmodel.LedNumColor[LedNumber - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(colorPickerColor.ToString());

                            // 단색인 경우에는 Start와 End의 Color 정보는 같아야 한다.
                            currentviewmodel.SetMultiGradientColor(LedNumber, colorPickerColor);
                        }
                    }
                }
            }
        }

        private void NXGLogoLightSwitch_Click(object sender, RoutedEventArgs e)
        {
            OnLogoLightSwitch?.Invoke(sender, e);
        }

        /// <summary>
        /// Checking each LED box raises CbSelect_led, which returns without opening a picker only
        /// while the view model's ColorSelectAll is true.
        /// </summary>
        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
            {
                return;
            }
            //모든 Element를 Checked상태로 변경해준다.
            foreach (var item in NXGColorSubPanel.Children.OfType<CheckBox>())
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
            if (currentviewmodel.CurrentDeviceVer == MysticVer)
            {
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
                ColorPicker.OpenColorPicker(sender, e);
                // Blocks further clicks on the select-all box while the picker is open.
                // ColorPickerPopup_Closed and the Unchecked handler restore it.
                cb.IsHitTestVisible = false;
                mainCbColor = cb;
            }
        }

        void RbColorSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            RbColorSelectAll.IsHitTestVisible = true;
        }

        /// <summary>
        /// A null DataContext leaves the field null, so the handlers that test it return early.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            currentviewmodel = (WindowViewModel)DataContext;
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

        #endregion
    }
}
