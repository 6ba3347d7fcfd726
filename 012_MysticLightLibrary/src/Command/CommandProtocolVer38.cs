/*
 * Builds the fixed 168-byte lighting command frame for one Nuvoton protocol variant by reading
 * this object's public fields, so callers set Speed, Brightness, CORSAIR_Opt1 and the two color
 * lists first and then call GetLEDCommands. The frame has three parts in this order: a 23-byte
 * header with two parameter sections, the first 24 colors of TOP_UP_ColorList, then the first 24
 * colors of TOP_DOWN_ColorList, and a single trailing flag byte taken from the base class. Nothing
 * is cached: each call to GetLEDCommands reads the field values at that moment. GetColorNumberByte
 * is separate from the frame and maps an LED number to three attribute values through the
 * ModeB_TOP_DOWN_LEDNumberByte enum.
 */
using MysticLightLibrary.Interface;
using System.Collections.Generic;
using System.Windows.Media;

namespace MysticLightLibrary.Command
{
    /// <summary>
    /// Fills in the base class's device description (LED count, direction, defaults, monitor type,
    /// version) with fixed values and supplies the frame layout that only this protocol version
    /// uses.
    /// </summary>
    internal class CommandProtocolVer38 : NuvotonCmdBase
    {
        /// <summary>
        /// Written twice into the frame, at 1-based positions 11 and 22, once for each section.
        /// Since it is a field and not a property with a default, it stays 0 until a caller sets
        /// it.
        /// </summary>
        public byte CORSAIR_Opt1;

        /// <summary>
        /// Equals the length of the array BuildCommandDates returns: 23 header bytes + 24×3 + 24×3
        /// color bytes + 1 trailing byte = 168. If entries are added to or removed from the
        /// initializer, this value and that array must change together.
        /// </summary>
        private const int commandlen = 168;

        /// <summary>
        /// Three-byte R, G, B triples. Color1 goes to header positions 3–5 and Color2 to positions
        /// 8–10, and they must keep length 3 because the builder indexes [0] to [2].
        /// </summary>
        private byte[] TOP_UP_Color1 = new byte[3];
        private byte[] TOP_UP_Color2 = new byte[3];

        /// <summary>
        /// Same layout as the TOP_UP pair, written at header positions 14–16 and 19–21.
        /// </summary>
        private byte[] TOP_DOWN_Color1 = new byte[3];
        private byte[] TOP_DOWN_Color2 = new byte[3];

        /// <summary>
        /// This single value goes to both sections, at positions 6 and 17, so the two sections
        /// can't have different speeds.
        /// </summary>
        public byte Speed = 0x01;
        /// <summary>
        /// 0x64 is 100 decimal. Like Speed, this one value goes to both sections, at positions 7
        /// and 18.
        /// </summary>
        public byte Brightness = 0x64;

        /// <summary>
        /// Always the first byte of the frame, at index 0.
        /// </summary>
        private const byte Header = 0x72; //114
        /// <summary>
        /// Follows CORSAIR_Opt1 in each section, at positions 12 and 23, and is always 0.
        /// </summary>
        private const byte CORSAIR_Opt2 = 0x00; //0
        /// <summary>
        /// Starts with 48 red entries, but BuildCommandDates reads only indices 0–23, so entries 24
        /// and up never reach the frame. The list must hold at least 24 entries, or building the
        /// frame throws ArgumentOutOfRangeException. Because LEDColor is a struct, you change a
        /// color by replacing the element (list[i] = new LEDColor { ... }). Assigning list[i].R
        /// does not compile, because the indexer returns a copy.
        /// </summary>
        public List<LEDColor> TOP_UP_ColorList = new List<LEDColor>
        {
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 }
        };

        /// <summary>
        /// Same shape and rules as TOP_UP_ColorList: 48 red entries, of which indices 0–23 are
        /// serialized right after the TOP_UP block. Index i's R byte lands at 0-based offset 95 +
        /// 3i, so index 2 lands at 101.
        /// </summary>
        public List<LEDColor> TOP_DOWN_ColorList = new List<LEDColor>
        {
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 },
            new LEDColor() { R = 255, G = 0, B = 0 }
            };

        /// <summary>
        /// Fixed values this protocol reports through the base class. The frame builder doesn't
        /// read LEDCount: it always writes 24 entries from each list, whatever this returns.
        /// </summary>
        public override int LEDCount => 20;
        public override LEDDirection Direction => LEDDirection.LeftToRight;
        public override Color DefaultColor => Colors.Red;
        public override LightingMode DefaultLightingMode => LightingMode.Static;

        public override MonitorType GetMonitorType() => MonitorType.MPG;
        public override NuvotonVer GetVersion() => NuvotonVer.V38;
        /// <summary>
        /// Builds a new array on every call, so changes to the public fields show up in the next
        /// result, and callers can change the returned array without touching this object.
        /// </summary>
        public override byte[] GetLEDCommands() => BuildCommandDates();
        /// <summary>
        /// Casts the int directly to ModeB_TOP_DOWN_LEDNumberByte with no range check, so any int
        /// is accepted by the cast. What ExtractAttribute does with a value that has no named enum
        /// member depends on that method.
        /// </summary>
        public override List<int> GetColorNumberByte(int lednumber)
        {
            // The attribute holds three values, one each for the R, G and B channels of the given
            // LED number.
            CommandAttribute attribute = CommandAttribute.ExtractAttribute((ModeB_TOP_DOWN_LEDNumberByte)lednumber);

            // Always returns exactly three ints, in R, G, B order, converted from the attribute
            // values with casts.
            return new List<int> { (int)attribute.Color_R_AttributeValue, (int)attribute.Color_G_AttributeValue, (int)attribute.Color_B_AttributeValue };
        }

        /// <summary>
        /// The numbered comments are 1-based byte positions, so position n is array index n − 1.
        /// Positions 2 and 13 are the constant 0x01, one at the start of each section. After
        /// position 23, TOP_UP_ColorList[i] fills 1-based positions 24 + 3i to 26 + 3i (i = 23 ends
        /// at 95). TOP_DOWN_ColorList[i] fills 96 + 3i to 98 + 3i (ending at 167), and
        /// DefaultStoreToFlash, cast to byte, fills position 168.
        /// </summary>
        private byte[] BuildCommandDates() => new byte[]
        {
            Header, //1
            0x01, //2
            TOP_UP_Color1[0], //3 - R
            TOP_UP_Color1[1], //4 - G
            TOP_UP_Color1[2], //5 - B
            Speed, //6
            Brightness, //7
            TOP_UP_Color2[0], //8 - R
            TOP_UP_Color2[1], //9 - G
            TOP_UP_Color2[2], //10 - B
            CORSAIR_Opt1, //11
            CORSAIR_Opt2, //12
            0x01, //13
            TOP_DOWN_Color1[0], //14 - R
            TOP_DOWN_Color1[1], //15 - G
            TOP_DOWN_Color1[2], //16 - B
            Speed, //17
            Brightness, //18
            TOP_DOWN_Color2[0], //19 - R
            TOP_DOWN_Color2[1], //20 - G
            TOP_DOWN_Color2[2], //21 - B
            CORSAIR_Opt1, //22
            CORSAIR_Opt2, //23
            TOP_UP_ColorList[0].R,
            TOP_UP_ColorList[0].G,
            TOP_UP_ColorList[0].B,
            TOP_UP_ColorList[1].R,
            TOP_UP_ColorList[1].G,
            TOP_UP_ColorList[1].B,
            TOP_UP_ColorList[2].R,
            TOP_UP_ColorList[2].G,
            TOP_UP_ColorList[2].B,
            TOP_UP_ColorList[3].R,
            TOP_UP_ColorList[3].G,
            TOP_UP_ColorList[3].B,
            TOP_UP_ColorList[4].R,
            TOP_UP_ColorList[4].G,
            TOP_UP_ColorList[4].B,
            TOP_UP_ColorList[5].R,
            TOP_UP_ColorList[5].G,
            TOP_UP_ColorList[5].B,
            TOP_UP_ColorList[6].R,
            TOP_UP_ColorList[6].G,
            TOP_UP_ColorList[6].B,
            TOP_UP_ColorList[7].R,
            TOP_UP_ColorList[7].G,
            TOP_UP_ColorList[7].B,
            TOP_UP_ColorList[8].R,
            TOP_UP_ColorList[8].G,
            TOP_UP_ColorList[8].B,
            TOP_UP_ColorList[9].R,
            TOP_UP_ColorList[9].G,
            TOP_UP_ColorList[9].B,
            TOP_UP_ColorList[10].R,
            TOP_UP_ColorList[10].G,
            TOP_UP_ColorList[10].B,
            TOP_UP_ColorList[11].R,
            TOP_UP_ColorList[11].G,
            TOP_UP_ColorList[11].B,
            TOP_UP_ColorList[12].R,
            TOP_UP_ColorList[12].G,
            TOP_UP_ColorList[12].B,
            TOP_UP_ColorList[13].R,
            TOP_UP_ColorList[13].G,
            TOP_UP_ColorList[13].B,
            TOP_UP_ColorList[14].R,
            TOP_UP_ColorList[14].G,
            TOP_UP_ColorList[14].B,
            TOP_UP_ColorList[15].R,
            TOP_UP_ColorList[15].G,
            TOP_UP_ColorList[15].B,
            TOP_UP_ColorList[16].R,
            TOP_UP_ColorList[16].G,
            TOP_UP_ColorList[16].B,
            TOP_UP_ColorList[17].R,
            TOP_UP_ColorList[17].G,
            TOP_UP_ColorList[17].B,
            TOP_UP_ColorList[18].R,
            TOP_UP_ColorList[18].G,
            TOP_UP_ColorList[18].B,
            TOP_UP_ColorList[19].R,
            TOP_UP_ColorList[19].G,
            TOP_UP_ColorList[19].B,
            TOP_UP_ColorList[20].R,
            TOP_UP_ColorList[20].G,
            TOP_UP_ColorList[20].B,
            TOP_UP_ColorList[21].R,
            TOP_UP_ColorList[21].G,
            TOP_UP_ColorList[21].B,
            TOP_UP_ColorList[22].R,
            TOP_UP_ColorList[22].G,
            TOP_UP_ColorList[22].B,
            TOP_UP_ColorList[23].R,
            TOP_UP_ColorList[23].G,
            TOP_UP_ColorList[23].B,
            TOP_DOWN_ColorList[0].R,
            TOP_DOWN_ColorList[0].G,
            TOP_DOWN_ColorList[0].B,
            TOP_DOWN_ColorList[1].R,
            TOP_DOWN_ColorList[1].G,
            TOP_DOWN_ColorList[1].B,
            TOP_DOWN_ColorList[2].R,
            TOP_DOWN_ColorList[2].G,
            TOP_DOWN_ColorList[2].B,
            TOP_DOWN_ColorList[3].R,
            TOP_DOWN_ColorList[3].G,
            TOP_DOWN_ColorList[3].B,
            TOP_DOWN_ColorList[4].R,
            TOP_DOWN_ColorList[4].G,
            TOP_DOWN_ColorList[4].B,
            TOP_DOWN_ColorList[5].R,
            TOP_DOWN_ColorList[5].G,
            TOP_DOWN_ColorList[5].B,
            TOP_DOWN_ColorList[6].R,
            TOP_DOWN_ColorList[6].G,
            TOP_DOWN_ColorList[6].B,
            TOP_DOWN_ColorList[7].R,
            TOP_DOWN_ColorList[7].G,
            TOP_DOWN_ColorList[7].B,
            TOP_DOWN_ColorList[8].R,
            TOP_DOWN_ColorList[8].G,
            TOP_DOWN_ColorList[8].B,
            TOP_DOWN_ColorList[9].R,
            TOP_DOWN_ColorList[9].G,
            TOP_DOWN_ColorList[9].B,
            TOP_DOWN_ColorList[10].R,
            TOP_DOWN_ColorList[10].G,
            TOP_DOWN_ColorList[10].B,
            TOP_DOWN_ColorList[11].R,
            TOP_DOWN_ColorList[11].G,
            TOP_DOWN_ColorList[11].B,
            TOP_DOWN_ColorList[12].R,
            TOP_DOWN_ColorList[12].G,
            TOP_DOWN_ColorList[12].B,
            TOP_DOWN_ColorList[13].R,
            TOP_DOWN_ColorList[13].G,
            TOP_DOWN_ColorList[13].B,
            TOP_DOWN_ColorList[14].R,
            TOP_DOWN_ColorList[14].G,
            TOP_DOWN_ColorList[14].B,
            TOP_DOWN_ColorList[15].R,
            TOP_DOWN_ColorList[15].G,
            TOP_DOWN_ColorList[15].B,
            TOP_DOWN_ColorList[16].R,
            TOP_DOWN_ColorList[16].G,
            TOP_DOWN_ColorList[16].B,
            TOP_DOWN_ColorList[17].R,
            TOP_DOWN_ColorList[17].G,
            TOP_DOWN_ColorList[17].B,
            TOP_DOWN_ColorList[18].R,
            TOP_DOWN_ColorList[18].G,
            TOP_DOWN_ColorList[18].B,
            TOP_DOWN_ColorList[19].R,
            TOP_DOWN_ColorList[19].G,
            TOP_DOWN_ColorList[19].B,
            TOP_DOWN_ColorList[20].R,
            TOP_DOWN_ColorList[20].G,
            TOP_DOWN_ColorList[20].B,
            TOP_DOWN_ColorList[21].R,
            TOP_DOWN_ColorList[21].G,
            TOP_DOWN_ColorList[21].B,
            TOP_DOWN_ColorList[22].R,
            TOP_DOWN_ColorList[22].G,
            TOP_DOWN_ColorList[22].B,
            TOP_DOWN_ColorList[23].R,
            TOP_DOWN_ColorList[23].G,
            TOP_DOWN_ColorList[23].B,
            (byte)DefaultStoreToFlash
        };

        /// <summary>
        /// A value type with three byte channels, each 0–255. A default-constructed LEDColor is
        /// black (0, 0, 0). Copies are independent, which is why list elements must be reassigned
        /// as a whole to change them.
        /// </summary>
        public struct LEDColor
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
        }

    }
}
