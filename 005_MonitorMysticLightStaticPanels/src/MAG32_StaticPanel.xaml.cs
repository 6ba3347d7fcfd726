/*
 * Lets the user pick one LED, or all nine, on the monitor picture and colour them through the
 * picker obtained from ColorPickerControl. Checking an LED box or the select-all box opens the
 * picker and stores that box in mainCbColor. Each colour the picker reports is written to the
 * WindowViewModel taken from DataContext: either to every LED brush and gradient stop, or to the
 * brush and multi-colour gradient of each checked LED. Closing the picker unchecks every box and,
 * for a V3 device, raises OnPopupClosed. Handlers that check currentviewmodel for null do
 * nothing until Loaded has run.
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
    /// MAG32_StaticPanel.xaml 的互動邏輯
    /// </summary>
    public partial class MAG32_StaticPanel : UserControl, IStaticPanel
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
        /// 取色器水平位移
        /// </summary>
        private double _colorpickerhorizontaloffset = -265;

        /// <summary>
        /// 取色器Placement 模式
        /// </summary>
        private PlacementMode _colorpickerplacement = PlacementMode.Top;

        /// <summary>
        /// Led漸層方向
        /// </summary>
        private GradientColorDirection _colordirection;

        /// <summary>
        /// 控制晶片版本
        /// </summary>
        private Command.NuvotonVer _mysticver = Command.NuvotonVer.V3;

        /// <summary>
        /// 最大漸層個數
        /// </summary>
        private int _maxmizegradientcount = 8;

        /// <summary>
        /// UI scaling
        /// </summary>
        private double _uiscaling = 1;

        /// <summary>
        /// 建構式
        /// </summary>
        public MAG32_StaticPanel()
        {
            InitializeComponent();

            // The picker handlers below act only when the view model's CurrentDeviceVer is V3,
            // so these subscriptions have no effect while a device of another version is active.
            ColorPicker = ColorPickerControl.GetInstance();
            ColorPicker.OnPickerColorChanged += PickerColorChanged;
            ColorPicker.OnPopupClosed += ColorPickerPopup_Closed;
        }

        /// <summary> 
        /// 顏色選取器關閉時執行
        /// </summary> 
        private void ColorPickerPopup_Closed(object sender, EventArgs e)
        {
            // mainCbColor may be an LED box or the select-all box; turning hit-testing back on
            // undoes the lock that RbColorSelectAll_Checked puts on the select-all box.
            if (mainCbColor != null)
            {
                mainCbColor.IsHitTestVisible = true;
                mainCbColor.IsChecked = false;
            }

            //顏色選取器結束，重新啟用選擇LED
            foreach (CheckBox cb in MAG32ColorPanel.Children.OfType<CheckBox>())
            {
                // Unchecking a box fires CbUnSelect_led, which clears ColorSelectAll if it is set,
                // so closing the picker after a select-all also ends the select-all state.
                if (cb.IsChecked.Value)
                {
                    cb.IsChecked = false;
                    cb.IsHitTestVisible = true;
                }
            }
            // Raised with null event args, and only for a V3 device.
            if (currentviewmodel?.CurrentDeviceVer == Command.NuvotonVer.V3)
                //關閉彈出視窗是應用所有設定
                OnPopupClosed?.Invoke(sender, null);
        }

        /// <summary>
        /// 取色器顏色改變事件
        /// </summary>
        private void PickerColorChanged(object sender, EventArgs e)
        {
            if (currentviewmodel?.CurrentDeviceVer == Command.NuvotonVer.V3)
            {
                // The picker passes the chosen colour boxed as the sender. Color.ToString gives
                // its #AARRGGBB text, which BrushConverter parses back into a SolidColorBrush.
                Color selectedcolor = (Color)sender;
                SolidColorBrush selectedbrush = (SolidColorBrush)new BrushConverter().ConvertFromString(selectedcolor.ToString());

                // With select-all on, every LED shares this one brush instance, and every gradient
                // segment gets the colour as both start and stop, so each segment shows one flat
                // colour.
                if (currentviewmodel.ColorSelectAll)
                {
                    foreach (var item in currentviewmodel.LedNumColor)
                    {
                        item.Ledcolor = selectedbrush;    //每顆燈珠
                    }

                    //設定漸層色
                    foreach (var item in currentviewmodel.LedGradientNumColor)
                    {
                        item.StartColor = selectedcolor;
                        item.StopColor = selectedcolor;
                    }
                }

                else
                {
                    // Otherwise only checked boxes change. Tag is the 1-based LED number, so Tag 3
                    // updates LedNumColor[2] and passes 3 to SetMultiGradientColor.
                    foreach (var cb in MAG32ColorPanel.Children.OfType<CheckBox>())
                    {
                        if (cb.IsChecked.Value)
                        {
                            int led_num = Convert.ToInt32(cb.Tag);
                            currentviewmodel.LedNumColor[led_num - 1].Ledcolor = (SolidColorBrush)new BrushConverter().ConvertFromString(selectedcolor.ToString());
                            //設定MultiColor 的漸層色
                            currentviewmodel.SetMultiGradientColor(led_num, selectedcolor);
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
            // Returns before Loaded has set the view model, or while select-all is on. So when
            // ColorSelectAll is already true, checking every box from RbColorSelectAll_Checked
            // opens no per-LED picker.
            if (currentviewmodel == null || currentviewmodel.ColorSelectAll)
                return;

            CheckBox cb = sender as CheckBox;
            // The offset is -265 divided by UIScaling; at a scaling of 1.25 the picker shifts by
            // -212.
            ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
            ColorPicker.OpenColorPicker(sender, e);
            // Kept so the close handler can restore and uncheck this box.
            mainCbColor = cb;
        }

        /// <summary>
        /// 取消選取每一燈光
        /// </summary>
        private void CbUnSelect_led(object sender, RoutedEventArgs e)
        {
            // Unchecking any LED while select-all is on turns select-all off and lets the
            // select-all box be clicked again.
            if (currentviewmodel.ColorSelectAll)
            {
                currentviewmodel.ColorSelectAll = false;
                RbColorSelectAll.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// 控制項載入事件 
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            currentviewmodel = (WindowViewModel)DataContext;
        }

        /// <summary>
        /// 選取全部
        /// </summary> 
        private void RbColorSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            if (currentviewmodel == null)
                return;

            //選取所有勾選
            foreach (var cb in MAG32ColorPanel.Children.OfType<CheckBox>())
                if (cb != null)
                    cb.IsChecked = true;

            // The select-all box's background shows the current colour: red while the picker still
            // reports Transparent as its last colour, otherwise that last colour.
            var globalcb = sender as CheckBox;
            //將提示按鈕顏色改至與選定顏色一致
            if (ColorPicker.LastSelectedColor == Colors.Transparent)
                globalcb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(Colors.Red.ToString());
            else
                globalcb.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(ColorPicker.LastSelectedColor.ToString());

            // The picker opens only for a V3 device. The select-all box then becomes unclickable
            // until the close handler turns hit-testing back on.
            if (currentviewmodel.CurrentDeviceVer == Command.NuvotonVer.V3)
            {
                ColorPicker.SetColorPickerPlacement(ColorPickerHorizontalOffset, ColorPickerPlacement);
                ColorPicker.OpenColorPicker(sender, e);
                globalcb.IsHitTestVisible = false;
                mainCbColor = globalcb;
            }
        }

        /// <summary> 
        /// 清除全選項目
        /// </summary> 
        private void RbColorSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 關閉燈光事件
        /// </summary>
        public event RoutedEventHandler OnLogoLightSwitch;

        /// <summary>
        /// 取色器關閉事件
        /// </summary>
        public event RoutedEventHandler OnPopupClosed;

        /// <summary>
        /// 取色器水平偏移
        /// </summary>
        public double ColorPickerHorizontalOffset { get { return _colorpickerhorizontaloffset / _uiscaling; } }

        /// <summary>
        /// 取色器放置模式
        /// </summary>
        public PlacementMode ColorPickerPlacement { get { return _colorpickerplacement; } }

        /// <summary>
        /// 回傳漸層方向
        /// </summary>
        public GradientColorDirection ColorDirection { get { return _colordirection; } }

        /// <summary>
        /// 控制晶片版本
        /// </summary>
        public Command.NuvotonVer MysticVer { get { return _mysticver; } }

        /// <summary>
        /// 最大漸層個數
        /// </summary>
        public int MaxmizeGradientCount { get { return _maxmizegradientcount; } }

        /// <summary>
        /// UI Scaling
        /// </summary>
        public double UIScaling { get { return _uiscaling; } set { _uiscaling = value; } }
    }
}
