/*
 * Lists the firmware lighting-mode bytes, plus two small selectors for LED placement and command
 * frame format. LightingMode is byte-backed, so each member casts straight to the mode byte of a
 * command. Values 0 to 34 run without gaps, Advanced is 0x25 (37), and None is 255.
 */
namespace MysticLightLibrary.Command
{
    /// <summary>
    /// 韌體的燈效模式；數值與 LEDMsg.CmdMode 相同，CmdConvert 依數值轉換
    /// </summary>
    public enum LightingMode : byte
    {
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
        Double_Meteor = 17,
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
        /// <summary>
        /// 35 and 36 have no member, so casting either of those bytes gives an unnamed LightingMode
        /// value.
        /// </summary>
        Advanced = 0x25, // the mode byte that every advanced colour frame carries at [1]
        None = 255
    }

    public enum LedLocation
    {
        Rear,
        Bottom
    }

    public enum CommandFormat
    {
        Normal,
        Advanced
    }
}
