/*
 * The state the main window and the static panels bind to: the device version and mode, each
 * LED's colour (LedNumColor, in LED order), the gradient segment between each pair of neighbouring
 * LEDs (LedGradientNumColor: segment n-1 runs from LED n-1 to LED n; circle panels add one from
 * the last LED back to the first), the one gradient through all LEDs (GradientColorWithSingleLiner)
 * and the effect animation.
 */
using MysticLightLibrary;
using MysticLightLibrary.Command;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace MonitorMysticLight
{
    /// <summary>
    /// SetPoints treats Circle like LeftToRight; circle segments get their points from
    /// CreateCircleGradientColor instead.
    /// </summary>
    public enum GradientColorDirection
    {
        LeftToRight,
        RightToLeft,
        UpToDown,
        Circle
    }

    /// <summary>
    /// Property names are passed as strings, so renaming a property means changing its string as
    /// well, or bindings stop updating.
    /// </summary>
    public abstract class NotifyModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class WindowViewModel : NotifyModel
    {
        private NuvotonVer currentDeviceVer;
        private bool isStaticMode;
        private bool colorSelectAll;
        private bool dragonShieldLightEnable;
        /// <summary>
        /// Starts true, so the colour menu counts as closed before it is ever opened.
        /// </summary>
        private bool isColorMenuClosed = true;
        private StaticColorModel selectedColor;
        private Uri mediaSource;
        private LEDMsg.CmdMode currentLEDMode;
        /// <summary>
        /// Starts at 1, so ChangeSelectGradientColor recolours LED 1 until SetSelectGradientColor
        /// picks another LED.
        /// </summary>
        private int selectedLed = 1;

        public ObservableCollection<StaticColorModel> LedNumColor { get; } = new ObservableCollection<StaticColorModel>();
        public ObservableCollection<GradientColorModel> LedGradientNumColor { get; } = new ObservableCollection<GradientColorModel>();
        /// <summary>
        /// The model stays the same object; CreateGradientColorForSingleLiner swaps the brush
        /// inside it.
        /// </summary>
        public GradientColorModel GradientColorWithSingleLiner { get; } = new GradientColorModel();
        /// <summary>
        /// A plain auto-property, so changing it raises no PropertyChanged.
        /// </summary>
        public int CurrentGradientColorMaxmizeCount { get; set; }

        public NuvotonVer CurrentDeviceVer
        {
            get { return currentDeviceVer; }
            // Raises a change even when the value is the same; the other setters here do too.
            set { currentDeviceVer = value; RaisePropertyChanged("CurrentDeviceVer"); }
        }

        public bool IsStaticMode
        {
            get { return isStaticMode; }
            set { isStaticMode = value; RaisePropertyChanged("IsStaticMode"); }
        }

        public bool ColorSelectAll
        {
            get { return colorSelectAll; }
            set { colorSelectAll = value; RaisePropertyChanged("ColorSelectAll"); }
        }

        public bool DragonShieldLightEnable
        {
            get { return dragonShieldLightEnable; }
            set { dragonShieldLightEnable = value; RaisePropertyChanged("DragonShieldLightEnable"); }
        }

        public bool IsColorMenuClosed
        {
            get { return isColorMenuClosed; }
            set { isColorMenuClosed = value; RaisePropertyChanged("IsColorMenuClosed"); }
        }

        public StaticColorModel SelectedColor
        {
            get { return selectedColor; }
            set { selectedColor = value; RaisePropertyChanged("SelectedColor"); }
        }

        public Uri MediaSource
        {
            get { return mediaSource; }
            set { mediaSource = value; RaisePropertyChanged("MediaSource"); }
        }

        public LEDMsg.CmdMode CurrentLEDMode
        {
            get { return currentLEDMode; }
            set { currentLEDMode = value; RaisePropertyChanged("CurrentLEDMode"); }
        }

        /// <summary>
        /// LED n's colour ends segment n-2 and starts segment n-1.
        /// </summary>
        public void SetMultiGradientColor(int lednumber, Color color)
        {
            // For example, with 4 segments, LED 3 sets the stop of segment 1 and the start of
            // segment 2. LED 1 only starts segment 0. LED 5 only ends segment 3, since segment 4
            // does not exist. Numbers outside the range change nothing.
            if (lednumber >= 2 && lednumber - 2 < LedGradientNumColor.Count)
                LedGradientNumColor[lednumber - 2].StopColor = color;
            if (lednumber >= 1 && lednumber - 1 < LedGradientNumColor.Count)
                LedGradientNumColor[lednumber - 1].StartColor = color;
        }

        /// <summary>
        /// As SetMultiGradientColor; on a circle the first LED also ends the closing segment.
        /// </summary>
        public void SetCircleGradientColor(int lednumber, Color color)
        {
            SetMultiGradientColor(lednumber, color);
            // The closing segment is the last one in the collection. For example, with 6 LEDs and
            // 6 segments, LED 1 starts segment 0 and also ends segment 5.
            if (lednumber == 1 && LedGradientNumColor.Count > 0)
                LedGradientNumColor[LedGradientNumColor.Count - 1].StopColor = color;
        }

        public void SetLinerGradientColor(int lednumber, Color color)
        {
            GradientStopCollection stops = GradientColorWithSingleLiner.GradientColor.GradientStops;
            // There is one stop per LED, at index lednumber-1; LEDs beyond the stop count are
            // ignored.
            if (lednumber >= 1 && lednumber - 1 < stops.Count)
                stops[lednumber - 1].Color = color;
        }

        public void SetSelectGradientColor(int lednumber)
        {
            // Only records the LED; nothing is recoloured until ChangeSelectGradientColor is
            // called.
            selectedLed = lednumber;
        }

        public void ChangeSelectGradientColor(Color color)
        {
            // Applies the straight-line rule, not SetCircleGradientColor, then updates that LED's
            // stop in the single gradient too.
            SetMultiGradientColor(selectedLed, color);
            SetLinerGradientColor(selectedLed, color);
        }
    }

    public class StaticColorModel : NotifyModel
    {
        private string lednumber;
        private SolidColorBrush ledcolor;

        public string Lednumber
        {
            get { return lednumber; }
            set { lednumber = value; RaisePropertyChanged("Lednumber"); }
        }

        public SolidColorBrush Ledcolor
        {
            get { return ledcolor; }
            set { ledcolor = value; RaisePropertyChanged("Ledcolor"); }
        }
    }

    /// <summary>
    /// A gradient brush: between two LEDs (StartColor to StopColor), or through all LEDs of a
    /// panel with one stop per LED.
    /// </summary>
    public class GradientColorModel : NotifyModel
    {
        private Color startColor;
        private Color stopColor;
        /// <summary>
        /// The brush starts with no stops, so StartColor and StopColor only store their fields
        /// until a Create method builds a brush.
        /// </summary>
        private LinearGradientBrush gradientColor = new LinearGradientBrush();

        public LinearGradientBrush GradientColor
        {
            get { return gradientColor; }
            // Private: only the Create methods swap brushes, and raising GradientColor lets
            // bindings pick up the new one.
            private set { gradientColor = value; RaisePropertyChanged("GradientColor"); }
        }

        public Color StartColor
        {
            get { return startColor; }
            set
            {
                startColor = value;
                // Skipped while the brush has no stops; the field still keeps the colour for the
                // next Create call.
                if (GradientColor.GradientStops.Count > 0)
                    GradientColor.GradientStops[0].Color = value;
                RaisePropertyChanged("StartColor");
            }
        }

        public Color StopColor
        {
            get { return stopColor; }
            set
            {
                stopColor = value;
                // Needs at least two stops, so a one-stop brush never has its only stop
                // overwritten. On the single-line brush, only the first and last stops follow
                // StartColor and StopColor.
                if (GradientColor.GradientStops.Count > 1)
                    GradientColor.GradientStops[GradientColor.GradientStops.Count - 1].Color = value;
                RaisePropertyChanged("StopColor");
            }
        }

        public void CreateHorizontalGradientColor(GradientColorDirection direction)
        {
            bool reverse = direction == GradientColorDirection.RightToLeft;
            // Only RightToLeft swaps the ends; every other value, including UpToDown and Circle,
            // runs left to right.
            CreateTwoStops(new Point(reverse ? 1 : 0, 0.5), new Point(reverse ? 0 : 1, 0.5));
        }

        public void CreateVerticalGradientColor(GradientColorDirection direction)
        {
            // The direction argument is not used; the brush always runs top to bottom.
            CreateTwoStops(new Point(0.5, 0), new Point(0.5, 1));
        }

        /// <summary>
        /// The segment that ends at LED lednumber of maxCount LEDs set round a circle.
        /// </summary>
        public void CreateCircleGradientColor(int lednumber, int maxCount)
        {
            // Points lie on the brush's unit box. For example, with maxCount 4 and lednumber 1,
            // LED 0 at angle 0 gives (1, 0.5) and LED 1 at angle π/2 gives (0.5, 1). The segment
            // therefore runs from the right edge down to the bottom, and LEDs advance clockwise on
            // screen.
            CreateTwoStops(OnCircle(lednumber - 1, maxCount), OnCircle(lednumber, maxCount));
        }

        public void CreateGradientColorForSingleLiner(GradientColorDirection direction, int count)
        {
            var brush = new LinearGradientBrush();
            SetPoints(brush, direction);
            for (int i = 0; i < count; i++)
                brush.GradientStops.Add(new GradientStop(Colors.Transparent, count > 1 ? (double)i / (count - 1) : 0));
            // Replaces the whole brush, so colours set on the previous one are lost.
            GradientColor = brush;
        }

        private static Point OnCircle(int led, int count)
        {
            // Math.Max keeps a count of 0 from dividing by zero.
            double angle = 2 * Math.PI * led / Math.Max(count, 1);
            return new Point(0.5 + 0.5 * Math.Cos(angle), 0.5 + 0.5 * Math.Sin(angle));
        }

        private static void SetPoints(LinearGradientBrush brush, GradientColorDirection direction)
        {
            switch (direction)
            {
                case GradientColorDirection.RightToLeft:
                    brush.StartPoint = new Point(1, 0.5);
                    brush.EndPoint = new Point(0, 0.5);
                    break;
                case GradientColorDirection.UpToDown:
                    brush.StartPoint = new Point(0.5, 0);
                    brush.EndPoint = new Point(0.5, 1);
                    break;
                default:
                    brush.StartPoint = new Point(0, 0.5);
                    brush.EndPoint = new Point(1, 0.5);
                    break;
            }
        }

        private void CreateTwoStops(Point start, Point end)
        {
            // Builds a new brush from the stored startColor and stopColor fields, so colours set
            // before creation carry over. This constructor places the two stops at offsets 0 and
            // 1.
            GradientColor = new LinearGradientBrush(startColor, stopColor, start, end);
        }
    }
}
