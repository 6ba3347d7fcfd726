/*
 * Holds one scaler command as read from JSON by Newtonsoft.Json and gives it a readable form for
 * logging. The JsonProperty attributes tie each property to a JSON key, and some keys differ from
 * the property names. CommandType is kept as a raw int. GetCommandTypeName turns that int into a
 * ScalerCommandType name, and ToString builds a one-line summary from it.
 */
using Newtonsoft.Json;
using System;

namespace MNTScalerCmdMgr
{
    public class ScalerCommand
    {
        /// <summary>
        /// The string in each JsonProperty attribute, not the property name, must match the key in
        /// the incoming JSON. Renaming a property is harmless, but changing an attribute string
        /// stops that key from being read, and the property keeps its default value.
        /// </summary>
        [JsonProperty("DelayTime")]
        public int DelayTime { get; set; }

        /// <summary>
        /// Stored as int rather than the enum, so any integer deserializes without error, including
        /// values the enum does not define, such as 12.
        /// </summary>
        [JsonProperty("CmdType")]
        public int CommandType { get; set; } // Matches the enum int type

        [JsonProperty("CmdValue")]
        public int CommandValue { get; set; }

        [JsonProperty("Enabled")]
        public bool IsEnabled { get; set; }

        [JsonProperty("Visible")]
        public bool IsVisible { get; set; }

        /// <summary>
        /// Left null when the JSON has no "CmdByte" key, which is why ToString guards it with
        /// "null".
        /// </summary>
        [JsonProperty("CmdByte")]
        public string CommandByte { get; set; }

        [JsonProperty("ForCheck")]
        public bool ForCheck { get; set; }

        /// <summary>
        /// Gets the name of the command based on its type.
        /// Useful for readable logging/debugging.
        /// </summary>
        /// <returns>The name of the command type.</returns>
        public string GetCommandTypeName()
        {
            // Enum.IsDefined matches only exact declared values, and the value passed must be an
            // int to match the enum's underlying type. For example, 9 gives "Crosshair", while 12
            // falls in the gap between ScreenSize (11) and EyeCare (13) and so gives "Unknown".
            if (Enum.IsDefined(typeof(ScalerCommandType), CommandType))
            {
                return ((ScalerCommandType)CommandType).ToString();
            }
            return "Unknown";
        }


        /// <summary>
        /// Example: CmdType 16, CmdValue 50, DelayTime 100, both flags true, no CmdByte and
        /// ForCheck false gives "CmdType: Brightness (16), CmdValue: 50, Delay: 100, Enabled: True,
        /// Visible: True, Byte: null, Check: False".
        /// </summary>
        public override string ToString()
        {
            return $"CmdType: {GetCommandTypeName()} ({CommandType}), CmdValue: {CommandValue}, Delay: {DelayTime}, Enabled: {IsEnabled}, Visible: {IsVisible}, Byte: {CommandByte ?? "null"}, Check: {ForCheck}";
        }
    }
    /// <summary>
    /// The values are not contiguous; there are gaps such as 12, 21 to 23 and 201 to 229.
    /// GetCommandTypeName returns the member name exactly as written here, so renaming a member
    /// changes log output but not the numeric value sent or parsed.
    /// </summary>
    public enum ScalerCommandType
    {
        FPSCounter = 7,
        GameTimer = 8,
        Crosshair = 9,
        AdaptiveSync = 10,
        ScreenSize = 11,
        EyeCare = 13,
        ImageAntiBlur = 14,
        ContrastEnhance = 15,
        Brightness = 16,
        Contrast = 17,
        Sharpness = 18,
        /// <summary>
        /// The spelling is kept as declared, because ToString output uses this exact name.
        /// </summary>
        ColorTemperauter = 19,
        InputSource = 20,
        Transparency = 24,
        OSDTimerOut = 25,
        FPSCounterLoc = 27,
        GameTimerCounterLoc = 30,
        ColorR = 31,
        ColorG = 32,
        ColorB = 33,
        PBPSource = 35,
        PIPSource = 36,
        PIPSize = 37,
        PIPLoc = 38,
        Information = 39,
        FiveWayHotkeyUp = 44,
        FiveWayHotkeyDown = 45,
        FiveWayHotkeyLeft = 46,
        FiveWayHotkeyRight = 47,
        CurMode = 50,
        Autoscan = 92,
        HDMICEC = 93,
        OptixScope = 94,
        OptixScopeSize = 95,
        OptixScopeRatio = 96,
        PBPMode = 98,
        HDMI2_1 = 113,
        PixelShift = 115,
        StaticScreenDetection = 118,
        MysticLight = 119,
        RGBBrightness = 120,
        DisplayHDR = 121,
        TypeCPDCharge = 122,
        StaticScreenDetectionStartin = 123,
        StaticScreenDetectionTimerequired = 124,
        StaticScreenDetectionReducingLevel = 125,
        MultiLogoDetection = 136,
        MultiLogoDetectionReducingLevel = 137,
        TaskbarDetection = 138,
        TaskbarDetectionReducingLevel = 139,
        BoundaryDetection = 140,
        BoundaryDetectionReducingLevel = 141,
        AI_Vision = 143,
        ProtectNotice = 144,
        DSC = 148,
        PowerLED = 149,
        V_SplitDetection = 151,
        V_SplitDetectionReducingLevel = 152,
        Gamma = 163,
        AICrosshairSwitch = 167,
        AICrosshairColor = 168,
        AICrosshairColorR = 169,
        AICrosshairColorG = 170,
        AICrosshairColorB = 171,
        AICrosshairIconSize = 172,
        AICareSensor = 173,
        AICareSensorActiveMode = 174,
        AICareSensorWoA = 175,
        WOATimeSetting = 176,
        AICareSensorLoL = 177,
        LOLTimeSetting = 178,
        AICareSensorAdaptiveDim = 179,
        AIBrightness = 180,
        AIBrightnessCustom = 181,
        AILightSensor = 182,
        PIPSwitch = 185,
        PBPSwitch = 186,
        PIPRatio = 187,
        AutoDIMControl = 188,
        AutoDIMControlStartingSpeed = 189,
        AutoDIMControlReducingSpeed = 190,
        AutoDIMControlReducingLevel = 191,
        UltraLowPower = 193,
        OSDRotate = 194,
        SixAxisColorR = 195,
        SixAxisColorG = 196,
        SixAxisColorB = 197,
        SixAxisColorC = 198,
        SixAxisColorM = 199,
        SixAxisColorY = 200,
        MultiIconDetection = 230,
        MultiIconDetectionReducingLevel = 231,
        AudioMute = 232,
        HDRBrightness = 233,
        PanelProtect = 234,
        SDRBrightness = 235,
        CornerUniformity = 236,
        FlickerReduction = 237,
        M_Color = 239,
        SLMBSync = 240,
        ScreenAssistancePX = 241,
        ScreenAssistancePY = 242,
        GameMinTime1 = 243,
        GameSecTime1 = 244,
        GameMinTime2 = 245,
        GameSecTime2 = 246,
        GameMinTime3 = 247,
        GameSecTime3 = 248,
        GameMinTime4 = 249,
        GameSecTime4 = 250,
        GameTimerSelectedIndex = 251,
        AlarmClockPX = 252,
        AlarmClockPY = 253,
        RefreshRatePX = 254,
        RefreshRatePY = 255,
        PIPPX = 256,
        PIPPY = 257,
        OSDPositionX = 258,
        OSDPositionY = 259,
        AIScene = 260,
        AISceneHUD = 261,
        AIAudioScene = 262,
        AISR = 263,
        AISR_Size = 264,
        AISR_Loc = 265,
        AISR_Position = 266,
        AIGauge = 267,
        AIGauge_Range = 268,
        AIGauge_Position = 269,
        OptixScopeStyle = 270,
        OptixScopeVision = 271,
        OptixScopeFocusing = 272,
        OLEDAntiFlicker = 273,
        SoundEQ_0 = 274,
        SoundEQ_1 = 275,
        SoundEQ_2 = 276,
        SoundEQ_3 = 277,
        SoundEQ_4 = 278,
        AIGauge_Area = 279,
    }
}
