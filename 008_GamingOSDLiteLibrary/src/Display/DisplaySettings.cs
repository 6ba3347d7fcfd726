using System;
using System.Globalization;
using System.Windows.Forms;
using GamingOSDLiteLibrary.Properties;

namespace GamingOSDLiteLibrary.Display
{
    #region Structs
    /// <summary>
    /// Holds width, height, rotation and bpp properties of a specific device mode.
    /// </summary>
    /// 
    public struct DisplaySettings
    {
        #region Fields
        public int Index { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public DisplayManager.RotateMode Orientation { get; set; }
        public int BitCount { get; set; }
        public int Frequency { get; set; }
        public int Flag { get; set; }
        public string DeviceName { get; set; }
        #endregion

        /// <summary>
        /// Overrides System.Object.ToString() method to print our object in a readable format.
        /// </summary>
        /// <returns>A Friendly string representation of the current DisplaySettings object.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                "{0} by {1}, {2}, {3} Bit, {4} Hertz, Name: {5}, Flag: {6}",
                Width, Height, (int)Orientation, BitCount, Frequency, DeviceName, Flag);
        }

    }
    #endregion
}
