/*
 * Lets the user pick any of fifteen LEDs, a separate DragonShield region (Tag 16), or all of them,
 * and colour them through the picker obtained from ColorPickerControl. Every opening of the picker
 * first stores a horizontal offset and a placement for the kind of box that opened it, and records
 * that box in mainCbColor. Colours the picker reports go into the WindowViewModel read from
 * DataContext: LED brushes plus linear gradient stops, except that the DragonShield region gets
 * only its brush. Closing the picker unchecks every box and, for a V11 device, raises
 * OnPopupClosed. All picker reactions are limited to devices whose CurrentDeviceVer is V11.
 */
using MonitorMysticLight.Static;
using MysticLightLibrary;
using Command = MysticLightLibrary.Command;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace MonitorMysticLight.StaticPanels
{
    /// <summary>
    /// MPG273CQR_Ver11_StaticPanel.xaml 的互動邏輯
    /// </summary>
    public partial class MPG273CQR_Ver11_StaticPanel : UserControl, IStaticPanel
    {
        /// <summary>
        /// 顏色取色器
        /// </summary>
        private ColorPickerControl ColorPicker;

        /// <summary>
        /// 當前狀態
        /// </summary>
        private WindowViewModel currentviewmodel;

        /// <summary>
        /// 最後選取LED控制項
        /// </summary>
        private CheckBox mainCbColor;

        /// <summary>
        /// DragonShield顏色區域
        /// </summary>
        private const Int32 DragonShieldLEDNumber = 16;

        /// <summary>
        /// Led漸層方向
        /// </summary>
        private GradientColorDirection _colorDirection;

        /// <summary>
        /// 晶片版本
        /// </summary>
        private const Command.NuvotonVer _mysticver = Command.NuvotonVer.V11;

        /// <summary>
        /// 取色器水平偏移置
        /// </summary>
        private double _pickerhorizontaloffset;

        /// <summary>
        /// 取色器彈出模式
        /// </summary>
        private PlacementMode _colorPickerplacement = PlacementMode.Top;

        /// <summary>
        /// 最大漸層個數
        /// </summary>
        private int _maxmizeGradientCount = 14;

        /// <summary>
        /// uiscaling
        /// </summary>
        private double _uiscaling = 1;

        /// <summary>
        /// 建構式
        /// </summary>
        public MPG273CQR_Ver11_StaticPanel()
        {
            InitializeComponent();

            // The handlers subscribed here ignore picker events unless the view model reports a
            // V11 device.
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += ColorPicker_OnPickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPicker_OnPopupClosed;
        }

        /// <summary>
        /// 取色器關閉
        /// </summary>
        private void ColorPicker_OnPopupClosed(object sender, EventArgs e)
        {
            // Restores hit-testing on the box that opened the picker; the select-all box is locked
            // while its picker is open.
            if (mainCbColor != null)
            {
                mainCbColor.IsHitTestVisible = true;
                mainCbColor.IsChecked = false;
            }
            //顏色選取器結束，重新啟用選擇LED
            foreach (CheckBox cb in ColorPanel.Children.OfType<CheckBox>())
            {
                // Each uncheck fires CbUnSelect_led, which clears ColorSelectAll if it is set, so
                // closing the picker also ends a select-all.
                if (cb.IsChecked.Value)
                {
                    cb.IsChecked = false;
                    cb.IsHitTestVisible = true;
                }
            }
            // Raised with null event args, and only when the connected device is V11.
            if (currentviewmodel?.CurrentDeviceVer == Command.NuvotonVer.V11)
                //關閉彈出視窗是應用所有設定
                OnPopupClosed?.Invoke(sender, null);
        }
        /// <summary>
        /// 色盤
        /// </summary>
        private void ColorPicker_OnPickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == Command.NuvotonVer.V11)
            {
                // The colour arrives boxed as the sender. Its #AARRGGBB text from Color.ToString
                // is parsed into a SolidColorBrush.
                Color selectedcolor = (Color)sender;
                SolidColorBrush selectedbrush = (SolidColorBrush)new BrushConverter().ConvertFromString(selectedcolor.ToString());
                //選取全部
                if (currentviewmodel.ColorSelectAll)
                {
                    // With select-all on, every entry gets the same brush instance, and
                    // SetLinerGradientColor is called with each entry's own Lednumber, except the
                    // DragonShield region's.
                    foreach (var item in currentviewmodel.LedNumColor)
                    {
                        item.Ledcolor = selectedbrush;    //每顆燈珠
                        //Liner模式
                        if (Convert.ToInt32(item.Lednumber) != DragonShieldLEDNumber)
                            currentviewmodel.SetLinerGradientColor(Convert.ToInt32(item.Lednumber), selectedcolor);
                    }
                }
                else
                {
                    foreach (var cb in ColorPanel.Children.OfType<CheckBox>())
                    {
                        if (cb.IsChecked.Value)
                        {
                            // Tag is the 1-based LED number, so LED 5 maps to LedNumColor[4] and
                            // DragonShield (16) to LedNumColor[15].
                            Int32 led_num = Convert.ToInt32(cb.Tag);
                            //16為DragonShield
                            if (led_num == DragonShieldLEDNumber)
                            {
                                // DragonShield takes only the brush and is left out of the linear
                                // gradient.
                                currentviewmodel.LedNumColor[led_num - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(selectedcolor.ToString());
                            }
                            else
                            {
                                currentviewmodel.LedNumColor[led_num - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(selectedcolor.ToString());
                                //設定Liner 的漸層色
                                currentviewmodel.SetLinerGradientColor(led_num, selectedcolor);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 選取每一燈光
        /// </summary>
        private void CbSelect_led(object sender, RoutedEventArgs e)
        {
            // Returns before Loaded or while select-all is on, so checking every box from
            // RbColorSelectAll_Checked opens no per-LED picker when ColorSelectAll is already
            // true.
            if (currentviewmodel == null || currentviewmodel.ColorSelectAll)
                return;

            CheckBox cb = sender as CheckBox;
            try
            {
                // The conversion acts as a check: a Tag that is not a number throws, and the
                // handler returns without opening the picker or recording the box.
                Int32 led_num = Convert.ToInt32(cb.Tag);
            }
            catch
            {
                return;
            }
            // The offset is recomputed on every opening: -245 divided by UIScaling, so a scaling
            // of 1.25 gives -196.
            _pickerhorizontaloffset = -245 / _uiscaling;
            // Placement is passed as Top directly. The ColorPickerPlacement property, which always
            // returns Top, is not consulted.
            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Top);
            ColorPicker.OpenColorPicker(sender, e);
            // Lets the close handler release and uncheck this LED box later.
            mainCbColor = cb;
        }

        /// <summary>
        /// 取消選取每一燈光
        /// </summary>
        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            //清空選取全部狀態
            if (currentviewmodel.ColorSelectAll)
            {
                // Unchecking any box, the DragonShield one included, turns select-all off and
                // makes the select-all box clickable again.
                currentviewmodel.ColorSelectAll = false;
                RbColorSelectAll.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// 控制項載入事件
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The only place currentviewmodel is assigned; the picker and close handlers read it
            // without a null check.
            currentviewmodel = (WindowViewModel)DataContext;
        }

        /// <summary>
        /// 選取全部LED
        /// </summary>
        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
                return;

            //選取所有勾選
            foreach (var cb in ColorPanel.Children.OfType<CheckBox>())
                if (cb != null)
                    cb.IsChecked = true;

            // Sets the select-all box background to red if the picker's last colour is
            // Transparent, otherwise to that colour.
            var globalcb = sender as CheckBox;
            //將提示按鈕顏色改至與選定顏色一致
            if (ColorPicker.LastSelectedColor == Colors.Transparent)
                globalcb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Red.ToString());
            else
                globalcb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(ColorPicker.LastSelectedColor.ToString());

            // For a V11 device the picker opens with no offset, and the select-all box stays
            // unclickable until the close handler restores it.
            if (currentviewmodel.CurrentDeviceVer == Command.NuvotonVer.V11)
            {
                // Overwrites the stored offset, so ColorPickerHorizontalOffset returns whatever
                // the most recent opening set: -245/UIScaling, or 0.
                _pickerhorizontaloffset = 0;
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Top);
                ColorPicker.OpenColorPicker(sender, e);
                globalcb.IsHitTestVisible = false;
                mainCbColor = globalcb;
            }
        }

        /// <summary>
        /// 為Dragonshield單元編輯, 註冊進入編輯模式
        /// </summary>
        private void LedDragonShield_Checked(object sender, RoutedEventArgs e)
        {
            // Uses the same guards as CbSelect_led, so the DragonShield box opens nothing while
            // select-all is on.
            if(currentviewmodel == null || currentviewmodel.ColorSelectAll)
                return;

            var dragonShield = sender as CheckBox;
            //進入顏色編輯模式
            _pickerhorizontaloffset = 0;
            // DragonShield is the only box that opens the picker below its anchor, and it does so
            // with a zero offset.
            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, PlacementMode.Bottom);
            ColorPicker.OpenColorPicker(sender, e);
            mainCbColor = dragonShield;
        }


        /// <summary>
        /// 電源開關按鈕
        /// </summary>
        public event RoutedEventHandler OnLogoLightSwitch;

        /// <summary>
        /// 關閉顏色選取器事件
        /// </summary>
        public event RoutedEventHandler OnPopupClosed;


        /// <summary>
        /// 回傳漸層方向
        /// </summary>
        public GradientColorDirection ColorDirection { get { return _colorDirection; } }

        /// <summary>
        /// 晶片版本
        /// </summary>
        public Command.NuvotonVer MysticVer { get { return _mysticver; } }

        /// <summary>
        /// 取色器水平偏移
        /// </summary>
        public double ColorPickerHorizontalOffset { get { return _pickerhorizontaloffset; } }

        /// <summary>
        /// 取色器放置模式
        /// </summary>
        public PlacementMode ColorPickerPlacement { get { return _colorPickerplacement; } }

        /// <summary>
        /// 最大漸層個數
        /// </summary>
        public int MaxmizeGradientCount { get { return _maxmizeGradientCount; } }

        /// <summary>
        /// UIScaling
        /// </summary>
        public double UIScaling { get { return _uiscaling; } set { _uiscaling = value; } }
    }
}
