/*
 * Defines the tables that describe monitor OSD commands: Items lists the command groups, and each
 * other enum lists the functions of one group. Every function member carries a Command attribute
 * with a label, a numeric code, a FunctionsShiftValue, a FunctionSetValueNumber and, on some
 * members, a fifth integer. Casting a member gives its position in the enum, and in several groups
 * that differs from the code in its attribute. Members that share one code are told apart only by
 * their FunctionsShiftValue.
 */
using System;

namespace MysticLightLibrary.OSDCommand
{
    /// <summary>
    /// Item對照表
    /// </summary>
    public enum Items
    {
        /// <summary>
        /// Implicit values run from Misc = 0 to Navi = 8 and match the group numbers in the
        /// summaries of the function enums below, for example Image = 3 for ImageFunctions(03) and
        /// Setting = 7 for SettingsFunctions(07).
        /// </summary>
        Misc,
        Gaming,
        Professional,
        Image,
        InputSource,
        PIP,
        MysticLight,
        Setting,
        Navi
    }

    /// <summary>
    /// Misc(00)功能表
    /// </summary>
    public enum MiscFunctions
    {
        /// <summary>
        /// Codes 0 to 5 line up with the implicit member values here, but the members listed after
        /// them do not.
        /// </summary>
        [Command("Power", 0, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        Power,
        [Command("Home Key Event", 1, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        HomeKeyEvent,
        [Command("Current Game/Pro. Mode", 2, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        GetCurrentMode,
        [Command("EDID SN", 3, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        GETEDIDSN,
        [Command("Current Model Index", 4, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        GetCurrendModelIndex,
        [Command("UART Version", 5, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        GetUARTVersion,
        /// <summary>
        /// SetSpecialCommand has implicit value 6 but code 11, while the two status getters after
        /// it carry codes 6 and 7 at values 7 and 8. The listing order is not the code order, and
        /// codes 8 to 10 have no member in this group.
        /// </summary>
        [Command("Special Command", 11, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        SetSpecialCommand,
        [Command("Current FreeSync status", 6, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        GetCurrentFreeSyncState,
        [Command("Current VSync status", 7, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        GetCurrentVSyncState,
        [Command("Special Game timer Command", 12, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        SetSpecialGameTimerCommand,
        [Command("Special PIP Command", 13, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        SetSpecialPIPCommand,
        [Command("Special Screen Size Command", 14, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        SetSpecialScreenSizeCommand
    }
    /// <summary>
    /// Gaming(01)功能表
    /// </summary>
    public enum GamingFunctions
    {
        /// <summary>
        /// Codes and values agree up to FPSCounter. After that, several members reuse one code, so
        /// the values run ahead: Crosshair is value 11 with code 7, and ScreenSize is value 14 with
        /// code 10.
        /// </summary>
        [Command("Gaming Mode", 0, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 2)]
        GamingMode,
        [Command("Black Equalizer", 1, FunctionsShiftValue.One, FunctionSetValueNumber.Tens, 15)]
        BlackEqualizer,
        [Command("Response Time", 2, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 2)]
        ResponseTime,
        [Command("Montion Blur Free", 3, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 1)]
        MontionBlurFree,
        [Command("HDCR", 4, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 1)]
        HDCR,
        [Command("FPS Counter", 5, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 1)]
        FPSCounter,
        /// <summary>
        /// This member shares code 5 with FPSCounter and differs only by FunctionsShiftValue.Two,
        /// so a member is identified by the code and shift together, not by the code alone.
        /// </summary>
        [Command("FPS Counter Location", 5, FunctionsShiftValue.Two, FunctionSetValueNumber.Units, 2)]
        FPSCounterLocation,
        [Command("Game Timer", 6, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 1)]
        GameTimer,
        [Command("Game Timer Setting Selection", 6, FunctionsShiftValue.Two, FunctionSetValueNumber.Units, 2)]
        GameTimerSettingSelection,
        /// <summary>
        /// Game Timer uses code 6 with shifts One to Four for four members. This one alone pairs
        /// Tens with a fifth argument of 5940, the largest fifth argument in this group.
        /// </summary>
        [Command("Game Timer Counter", 6, FunctionsShiftValue.Three, FunctionSetValueNumber.Tens, 5940)]
        GameTimerCounter,
        [Command("Game Timer Counter Location", 6, FunctionsShiftValue.Four, FunctionSetValueNumber.Units, 2)]
        GameTimerCounterLocation,
        [Command("Crosshair", 7, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 5)]
        Crosshair,
        [Command("AdaptiveSync", 8, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 1)]
        AdaptiveSync,
        [Command("Latency Free", 9, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 1)]
        LatencyFree,
        /// <summary>
        /// ScreenSize is the only Gaming member given no fifth argument.
        /// </summary>
        [Command("Screen Size", 10, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        ScreenSize
    }
    /// <summary>
    /// Professional(2)功能表
    /// </summary>
    public enum ProfessionalFunctions
    {
        [Command("Professional Mode", 0, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 1)]
        ProfessionalMode,
        [Command("EyeCare", 1, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 1)]
        EyeCare,
        /// <summary>
        /// The explicit = 4 keeps the value equal to the code; without it, ContrastEnhance would be
        /// 2. Codes 2 and 3 have no member in this group.
        /// </summary>
        [Command("Contrast Enhance", 4, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 2)]
        ContrastEnhance = 4,
    }
    /// <summary>
    /// ImageFunctions(03)功能表
    /// </summary>
    public enum ImageFunctions
    {
        /// <summary>
        /// Brightness, Contrast and the colour members from ColorRED on use Hundred as their
        /// FunctionSetValueNumber, while Sharpness and ColorTemperautre use Units.
        /// </summary>
        [Command("Brightness", 0, FunctionsShiftValue.One, FunctionSetValueNumber.Hundred, 65)]
        Brightness,
        [Command("Contrast", 1, FunctionsShiftValue.One, FunctionSetValueNumber.Hundred, 45)]
        Contrast,
        [Command("Sharpness", 2, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        Sharpness,
        [Command("Color Temperautre", 3, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 0)]
        ColorTemperautre,
        /// <summary>
        /// Code 3 is shared by six members, which are separated by shifts One to Six. RED, GREEN
        /// and BLUE occupy shifts Two to Four.
        /// </summary>
        [Command("Color RED", 3, FunctionsShiftValue.Two, FunctionSetValueNumber.Hundred, 59)]
        ColorRED,
        [Command("Color GREEN", 3, FunctionsShiftValue.Three, FunctionSetValueNumber.Hundred, 61)]
        ColorGREEN,
        [Command("Color BLUE", 3, FunctionsShiftValue.Four, FunctionSetValueNumber.Hundred, 84)]
        ColorBLUE,
        /// <summary>
        /// ColorRGB and AspectRatio carry the same fifth argument, 100100100, and differ only in
        /// shift Five versus Six.
        /// </summary>
        [Command("Color RGB", 3, FunctionsShiftValue.Five, FunctionSetValueNumber.Hundred, 100100100)]
        ColorRGB,
        [Command("Aspect Ratio", 3, FunctionsShiftValue.Six, FunctionSetValueNumber.Hundred, 100100100)]
        AspectRatio
    }
    /// <summary>
    /// InputSourceFunctions(04)功能表
    /// </summary>
    public enum InputSourceFunctions
    {
        /// <summary>
        /// 0X00 is a hexadecimal literal equal to 0, the only code in this group.
        /// </summary>
        [Command("Switch Input Source", 0X00, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 0)]
        SwitchInputSource
    }
    /// <summary>
    /// PIPFunctions(05)功能表
    /// </summary>
    public enum PIPFunctions
    {
        /// <summary>
        /// In both this group and MysticLightFunctions, each member's code equals its implicit
        /// value, counting up from 0, and no member passes a fifth argument.
        /// </summary>
        [Command("OFF/PBP/PIP", 0, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        OFFPBPPIP,
        [Command("PBP Source", 1, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        PBPSource,
        [Command("PIP Source", 2, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        PIPSource,
        [Command("PIP Size", 3, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        PIPSize,
        [Command("PIP Location", 4, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        PIPLocation
        
    }
    /// <summary>
    /// MysticLightFunctions(06)功能表
    /// </summary>
    public enum MysticLightFunctions
    {
        [Command("Light ON/OFF", 0, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        LightONOFF,
        [Command("Static", 1, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        Static,
        [Command("Breathing", 2, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        Breathing,
        [Command("Lightning", 3, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        Lightning
    }
    /// <summary>
    /// SettingsFunctions(07)功能表
    /// </summary>
    public enum SettingsFunctions
    {
        [Command("Language", 0, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 1)]
        Language,
        [Command("Transparency", 1, FunctionsShiftValue.One, FunctionSetValueNumber.Units, 5)]
        Transparency,
        /// <summary>
        /// OSDTimeOut is the only Settings member that uses Tens.
        /// </summary>
        [Command("OSD Time Out", 2, FunctionsShiftValue.One, FunctionSetValueNumber.Tens, 20)]
        OSDTimeOut,
        /// <summary>
        /// AudioSelect has implicit value 3 but code 5, because codes 3 and 4 have no member in
        /// this group.
        /// </summary>
        [Command("Audio Select", 5, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        AudioSelect
    }
    /// <summary>
    /// NaviKeyFunctions(08)功能表
    /// </summary>
    public enum NaviKeyFunctions
    {
        /// <summary>
        /// The explicit values 0 to 3 repeat each attribute's code, so casting a NaviKeyFunctions
        /// member yields the same number as its code.
        /// </summary>
        [Command("Navi Key Up", 0, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        Up = 0,
        [Command("Navi Key Down", 1, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        Down = 1,
        [Command("Navi Key Left", 2, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        Left = 2,
        [Command("Navi Key Right", 3, FunctionsShiftValue.One, FunctionSetValueNumber.Units)]
        Right = 3
    }
}
