/*
 * Keeps one popup colour picker, loaded from an application resource dictionary and shared by
 * every panel through GetInstance. A caller first stores the offset and placement with
 * SetColorPickerPlacement, then calls OpenColorPicker with the clicked checkbox. The popup is
 * placed against that box and seeded with the box's background colour. While the popup is open,
 * the picker's colour changes are forwarded as OnPickerColorChanged. On close, the subscriptions
 * made for that opening are removed and OnPopupClosed is raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace MonitorMysticLight.StaticPanels
{
    public class ColorPickerControl
    {
        /// <summary>
        /// Created on the first GetInstance call and reused afterwards.
        /// </summary>
        private static ColorPickerControl instance;

        Popup PopupColorPicker;
        ColorPicker cp;
        // ColorPickerPopup의 Offset설정
        double _colorpickerhorizontaloffset;
        /// <summary>
        /// Reset to 0 every time the popup closes.
        /// </summary>
        double _colorpickerverticaloffset;
        //Chat에서 Color선택창을 호출할때 사용하는 Placement
        PlacementMode _colorpickerplacement = PlacementMode.Bottom;
        /// <summary>
        /// Transparent marks that no picker has opened yet, and panels test for it to fall back to
        /// green.
        /// </summary>
        private Color _lastselectedcolor = Colors.Transparent;

        public event EventHandler OnPopupClosed;
        public event EventHandler OnPickerColorChanged;

        public double ColorPickerHorizontalOffset 
        { 
            get => _colorpickerhorizontaloffset;
            set => _colorpickerhorizontaloffset = value;
        }

        public double ColorPickerVerticalOffset 
        {
            get => _colorpickerverticaloffset;
            set => _colorpickerverticaloffset = value;
        }
        public PlacementMode ColorPickerPlacement
        {
            get => _colorpickerplacement;
            set => _colorpickerplacement = value;
        }

        public Color LastSelectedColor
        {
            get => _lastselectedcolor;
            set => _lastselectedcolor = value;
        }

        /// <summary>
        /// The "as" cast leaves PopupColorPicker null if the resource under that key is not a
        /// Popup.
        /// </summary>
        public ColorPickerControl()
        {
            ResourceDictionary RD = new ResourceDictionary();
            RD.Source = new Uri(@"pack://application:,,,/MonitorMysticLight;component/Resource/Dictionary/RD_MysticLight.xaml", UriKind.RelativeOrAbsolute);

            if (RD != null)
            {
                PopupColorPicker = RD["PopupLEDColorPick"] as Popup;
            }
        }

        public static ColorPickerControl GetInstance()
        {
            if (instance == null)
                instance = new ColorPickerControl();
            return instance;
        }

        /// <summary>
        /// Only stores the values, which take effect at the next OpenColorPicker call. The vertical
        /// offset is left as it is.
        /// </summary>
        public void SetColorPickerPlacement(double HorizontalOffset, PlacementMode Placement)
        {
            _colorpickerhorizontaloffset = HorizontalOffset;
            _colorpickerplacement = Placement;
        }

        /// <summary>
        /// Does nothing if the popup is already open, so a second call keeps the first target and
        /// seed colour. The Closed and OnChangeColor subscriptions are added once per opening and
        /// removed in ColorPickerPopup_Closed.
        /// </summary>
        public void OpenColorPicker(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;

            if (!PopupColorPicker.IsOpen)
            {
                PopupColorPicker.PlacementTarget = cb;
                PopupColorPicker.HorizontalOffset = ColorPickerHorizontalOffset;
                PopupColorPicker.VerticalOffset = _colorpickerverticaloffset;
                PopupColorPicker.Placement = ColorPickerPlacement;
                PopupColorPicker.IsOpen = true;
                //ColorPicker의 Closed Event 발생시 Led1-7의 CheckBox의 IsChecked Property를 모두 false로 변경해준다.
                PopupColorPicker.Closed += ColorPickerPopup_Closed;
                

                // The popup content must be a Border wrapping a ColorPicker, or these casts throw.
                Border br = (Border)PopupColorPicker.Child;
                cp = (ColorPicker)br.Child;
                
                // Color Picker의 기본 선택 Color를 Checkbox의 Background값으로 설정해준다.
                cp.CustomColor = (Color)ColorConverter.ConvertFromString(cb.Background.ToString());
                cp.Reposition();

                //ColorPicker의 Color 정보가 변경 되었을 때 발생하는 Event 처리 핸들러
                cp.OnChangeColor += PickerColorChanged;
                // Records the colour the picker opened with, not later picks.
                _lastselectedcolor = cp.CustomColor;
            }
        }

        /// <summary>
        /// Closing raises the popup's Closed event, which runs ColorPickerPopup_Closed.
        /// </summary>
        public void CloseColorPicker()
        {
            if (PopupColorPicker.IsOpen)
            {
                PopupColorPicker.IsOpen = false;
            }
        }

        /// <summary>
        /// Removes the handlers added at open so the next opening does not add duplicates, then
        /// raises OnPopupClosed with the picker as sender.
        /// </summary>
        private void ColorPickerPopup_Closed(object sender, EventArgs e)
        {
            PopupColorPicker.Closed -= ColorPickerPopup_Closed;
            cp.OnChangeColor -= PickerColorChanged;
            _colorpickerverticaloffset = 0;

            OnPopupClosed?.Invoke(cp, e);
        }

        /// <summary>
        /// Passes the sender through unchanged. The panels cast it to Color.
        /// </summary>
        private void PickerColorChanged(object sender, EventArgs e)
        {
            OnPickerColorChanged?.Invoke(sender, e);
        }
    }
}
