/*
 * Defines the window message IDs and the numeric lighting mode codes, and maps CmdMode to
 * LightingMode and back by numeric value. A conversion that throws is logged and yields that
 * enum's None.
 */
using MysticLightLibrary.Command;
using System;

namespace MysticLightLibrary
{
    public class LEDMsg
    {
        public const int CmdMessageID = 1000 + 195; //must match with mainwindow wndproc
        /// <summary>
        /// Evaluates to 1495, distinct from CmdMessageID, which is 1195.
        /// </summary>
        public const int RemoteCmdMessageID = 1500 - 5;

        public enum CmdMode
        {
            None = 255,
            Disable = 0,
            Static = 1,
            Breathing = 2,
            Flashing = 3,
            Double_Flashing = 4,
            Lighting = 5,
            PELRAVEL_Marquee = 6,
            Meteor = 7,
            Water_Drop = 8,
            PELRAVEL_Rainbow = 9,
            Muisc_POP = 10,
            Music_RAP = 11,
            Music_JAZZ = 12,
            Music_Play = 13,
            Music_Movie = 14,
            Color_Ring = 15,
            Planetary = 16,
            Double_Meteor = 0x11,  //17
            Energy = 18,
            Blink = 19,
            Clock = 20,
            Color_Pulse = 21,
            Color_Shift = 22,
            Color_Wave = 23,
            Marquee = 24,
            Rainbow = 25,
            Rainbow_wave = 26,
            Visor = 27,
            JRainbow = 28,
            Rainbow_Flashing = 29,
            Rainbow_Double_Flashing = 30,
            Random = 31,
            Audio = 32,
            Rainbow_Line = 33,
            ColorSet = 34,

            DragonShieldSwitch = 100,
            ScreenExtractorColor = 101
        }

        /// <summary>
        /// The number is carried across unchanged and the result is not checked against
        /// LightingMode's defined values; Clock (20) becomes LightingMode 20. Convert.ToByte throws
        /// only for values outside 0–255.
        /// </summary>
        public static LightingMode CmdConvert(CmdMode cmdmode)
        {
            try
            {
                return (LightingMode)Convert.ToByte(cmdmode);
            }
            catch
            {
                LogHelper.AppendLog("CmdConvert Fail!!");
            }

            return LightingMode.None;
        }

        /// <summary>
        /// This works the same way in reverse through Int32, so an undefined LightingMode yields an
        /// undefined CmdMode rather than None.
        /// </summary>
        public static CmdMode LEDMsgConvert(LightingMode cmdmode)
        {
            try
            {
                return (CmdMode)Convert.ToInt32(cmdmode);
            }
            catch
            {
                LogHelper.AppendLog("LEDMsgConvert Fail!!");
            }

            return CmdMode.None;
        }
    }
}
