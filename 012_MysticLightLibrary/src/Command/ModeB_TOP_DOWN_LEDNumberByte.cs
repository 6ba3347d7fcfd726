/*
 * Maps each TOP_DOWN LED number to the three byte offsets that hold its red, green and blue in the
 * command frame. The enum value is the LED number and the Command attribute carries the offsets,
 * so a cast member can have its offsets read off, as CommandAttribute.ExtractAttribute does for
 * the TOP_UP map.
 */
namespace MysticLightLibrary.Command
{
    /// <summary>
    /// ModeB TOP_DOWN：LED n 的 R、G、B 在 168 byte 指令中從 95 + 3(n-1) 開始，接在 TOP_UP 的 24 顆之後
    /// </summary>
    public enum ModeB_TOP_DOWN_LEDNumberByte
    {
        [Command(95, 96, 97)]
        ColorA = 1,
        [Command(98, 99, 100)]
        ColorB = 2,
        [Command(101, 102, 103)]
        ColorC = 3,
        [Command(104, 105, 106)]
        ColorD = 4,
        [Command(107, 108, 109)]
        ColorE = 5,
        [Command(110, 111, 112)]
        ColorF = 6,
        [Command(113, 114, 115)]
        ColorG = 7,
        [Command(116, 117, 118)]
        ColorH = 8,
        [Command(119, 120, 121)]
        ColorI = 9,
        /// <summary>
        /// Worked example: LED 10 starts at 95 + 3 × (10 − 1) = 122, giving bytes 122, 123 and 124.
        /// </summary>
        [Command(122, 123, 124)]
        ColorJ = 10,
        [Command(125, 126, 127)]
        ColorK = 11,
        [Command(128, 129, 130)]
        ColorL = 12,
        [Command(131, 132, 133)]
        ColorM = 13,
        [Command(134, 135, 136)]
        ColorN = 14,
        [Command(137, 138, 139)]
        ColorO = 15,
        [Command(140, 141, 142)]
        ColorP = 16,
        [Command(143, 144, 145)]
        ColorQ = 17,
        [Command(146, 147, 148)]
        ColorR = 18,
        [Command(149, 150, 151)]
        ColorS = 19,
        [Command(152, 153, 154)]
        ColorT = 20,
        [Command(155, 156, 157)]
        ColorU = 21,
        [Command(158, 159, 160)]
        ColorV = 22,
        [Command(161, 162, 163)]
        ColorW = 23,
        /// <summary>
        /// This is the last member, so 166 is the highest offset here and an LED number above 24
        /// has no member.
        /// </summary>
        [Command(164, 165, 166)]
        ColorX = 24
    }
}
