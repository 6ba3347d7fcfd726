/*
 * Builds the lighting command frame that the Nuvoton base class sends for protocol V44 on an MPG
 * monitor. Two header blocks come first, one for the upper strip and one for the lower strip. Each
 * block carries its type byte, two colour slots and the shared Speed, Brightness and option bytes.
 * After them come 24 RGB triples from each colour list and one trailing flash byte. Callers change
 * the public fields and lists, then call GetLEDCommands, which builds a new array from the current
 * values on every call.
 */
using MysticLightLibrary.Interface;
using System.Collections.Generic;
using System.Windows.Media;

namespace MysticLightLibrary.Command
{
    /// <summary>
    /// Supplies the V44 frame layout and the fixed answers (LED count, direction, default colour
    /// and mode, monitor type, version) that the base class asks for through its overrides.
    /// </summary>
    internal class CommandProtocolVer44 : NuvotonCmdBase
    {
        /// <summary>
        /// The frame built by BuildCommandDates is exactly this long: 12 bytes for the first block,
        /// 11 for the second, 72 for each colour list and 1 flash byte, so 12 + 11 + 72 + 72 + 1 =
        /// 168.
        /// </summary>
        private const int commandlen = 0xa8;
        /// <summary>
        /// Written at offset 0 of every frame.
        /// </summary>
        private const byte Header = 0x72;
        /// <summary>
        /// Because this is a struct, reading a list element returns a copy. So
        /// TOP_UP_ColorList[i].R = x does not compile, and a colour must be changed by assigning a
        /// whole new LEDColor to the list slot.
        /// </summary>
        public struct LEDColor
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
        }
        /// <summary>
        /// Each array holds exactly three bytes, read as indices 0, 1 and 2. The upper block's two
        /// slots go to offsets 2–4 and 7–9, and the lower block's to offsets 13–15 and 18–20.
        /// </summary>
        private byte[] TOP_UP_Color1 = new byte[3];
        private byte[] TOP_UP_Color2 = new byte[3];
        private byte[] TOP_DOWN_Color1 = new byte[3];
        private byte[] TOP_DOWN_Color2 = new byte[3];
        /// <summary>
        /// Public and shared by both blocks: written at offset 10 in the upper block and offset 21
        /// in the lower block.
        /// </summary>
        public byte CORSAIR_Opt1 = 0x00;
        /// <summary>
        /// A constant zero, emitted at offsets 11 and 22.
        /// </summary>
        private const byte CORSAIR_Opt2 = 0x00;
        /// <summary>
        /// One value drives both strips, at offsets 5 and 16. There is no separate speed for each
        /// block.
        /// </summary>
        public byte Speed = 0x01;
        /// <summary>
        /// The default is 0x64, which is 100 in decimal. Like Speed, it is copied into both blocks,
        /// at offsets 6 and 17.
        /// </summary>
        public byte Brightness = 0x64;

        /// <summary>
        /// Starts with 48 red entries, two under each per-bead comment. BuildCommandDates reads
        /// only indices 0 to 23, and triple i lands at offsets 23 + 3·i to 25 + 3·i. For example,
        /// index 5 fills bytes 38–40. The list must keep at least 24 entries, or the List indexer
        /// throws ArgumentOutOfRangeException when the frame is built.
        /// </summary>
        public List<LEDColor> TOP_UP_ColorList = new List<LEDColor>
        {
            //第1灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第2灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第3灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第4灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第5灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第6灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第7灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第8灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第9灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第10灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第11灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第12灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第13灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第14灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第15灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第16灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第17灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第18灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第19灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第20灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第21灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第22灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第23灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第24灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },

        };
        /// <summary>
        /// Laid out the same way as TOP_UP_ColorList: 48 red entries, of which indices 0 to 23 are
        /// read. This list's triples follow the upper list at offset 95 + 3·i. For example, index 5
        /// fills bytes 110–112, and index 23 ends at byte 166. Fewer than 24 entries makes frame
        /// building throw.
        /// </summary>
        public List<LEDColor> TOP_DOWN_ColorList = new List<LEDColor>
        {
            //第1灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第2灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第3灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第4灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第5灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第6灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第7灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第8灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第9灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第10灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第11灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第12灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第13灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第14灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第15灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第16灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第17灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第18灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第19灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第20灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第21灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第22灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第23灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            //第24灯珠
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
            new LEDColor() {R = 0xff, G = 0x00, B = 0x00 },
        };
        /// <summary>
        /// The value reported to the base class is 9. It is fixed here and does not depend on how
        /// many entries the colour lists hold.
        /// </summary>
        public override int LEDCount => 9;

        public override LEDDirection Direction => LEDDirection.LeftToRight;

        public override Color DefaultColor => Colors.Red;

        public override LightingMode DefaultLightingMode => LightingMode.Static;

        /// <summary>
        /// Fixed answer: this command class always reports the MPG monitor type.
        /// </summary>
        public override MonitorType GetMonitorType()
        {
            return MonitorType.MPG;
        }

        /// <summary>
        /// Fixed answer that ties this class to the V44 frame layout built below.
        /// </summary>
        public override NuvotonVer GetVersion()
        {
            return NuvotonVer.V44;
        }
        /// <summary>
        /// Returns the freshly built frame without caching it. Each call reflects the current
        /// Speed, Brightness, option byte, colour lists and base flash setting, and the caller gets
        /// its own array.
        /// </summary>
        public override byte[] GetLEDCommands()
        {
            byte[] bytes = BuildCommandDates();
            return bytes;

        }
        /// <summary>
        /// Casts the LED number to ModeB_TOP_DOWN_LEDNumberByte and reads its CommandAttribute. It
        /// returns three integers in R, G, B order taken from that attribute. The cast itself
        /// accepts any int, so range handling is left to ExtractAttribute.
        /// </summary>
        public override List<int> GetColorNumberByte(int lednumber)
        {
            CommandAttribute attr = CommandAttribute.ExtractAttribute((ModeB_TOP_DOWN_LEDNumberByte)lednumber);
            return new List<int> { attr.Color_R_AttributeValue, attr.Color_G_AttributeValue, attr.Color_B_AttributeValue };

        }
        /// <summary>
        /// Assembles the frame in one array initializer, so the byte order is the order of the
        /// expressions. Inserting or removing an element shifts every later offset and changes the
        /// 168-byte length.
        /// </summary>
        private byte[] BuildCommandDates()
        {
            // Offsets are as follows. Bytes 0–11 hold the header and the upper block: type, colour
            // 1, Speed, Brightness, colour 2, and the two option bytes. Bytes 12–22 repeat that
            // block for the lower strip. Bytes 23–94 hold the upper list, bytes 95–166 the lower
            // list, and byte 167 holds DefaultStoreToFlash converted to a byte.
            var bytes = new[]
            {

                Header,//0x72
                (byte)ModeB_TOP_DOWN_HC_NODeType.HC1_Type,//0x01
                TOP_UP_Color1[0],//0x00
                TOP_UP_Color1[1],//0x00
                TOP_UP_Color1[2],//0x00
                Speed,//0x01
                Brightness,//0x64
                TOP_UP_Color2[0],//0x00
                TOP_UP_Color2[1],//0x00
                TOP_UP_Color2[2],//0x00
                CORSAIR_Opt1,//0x00
                CORSAIR_Opt2,//0x00
                (byte)ModeB_TOP_DOWN_HC_NODeType.HC2_Type,//0x01
                TOP_DOWN_Color1[0],//0x00
                TOP_DOWN_Color1[1],//0x00
                TOP_DOWN_Color1[2],//0x00
                Speed,//0x01
                Brightness,//0x64
                TOP_DOWN_Color2[0],//0x00
                TOP_DOWN_Color2[1],//0x00
                TOP_DOWN_Color2[2],//0x00
                CORSAIR_Opt1,//0x00
                CORSAIR_Opt2,//0x00

            //TOP_UP
            TOP_UP_ColorList[0].R,TOP_UP_ColorList[0].G,TOP_UP_ColorList[0].B,
            TOP_UP_ColorList[1].R,TOP_UP_ColorList[1].G,TOP_UP_ColorList[1].B,
            TOP_UP_ColorList[2].R,TOP_UP_ColorList[2].G,TOP_UP_ColorList[2].B,
            TOP_UP_ColorList[3].R,TOP_UP_ColorList[3].G,TOP_UP_ColorList[3].B,
            TOP_UP_ColorList[4].R,TOP_UP_ColorList[4].G,TOP_UP_ColorList[4].B,
            TOP_UP_ColorList[5].R,TOP_UP_ColorList[5].G,TOP_UP_ColorList[5].B,
            TOP_UP_ColorList[6].R,TOP_UP_ColorList[6].G,TOP_UP_ColorList[6].B,
            TOP_UP_ColorList[7].R,TOP_UP_ColorList[7].G,TOP_UP_ColorList[7].B,
            TOP_UP_ColorList[8].R,TOP_UP_ColorList[8].G,TOP_UP_ColorList[8].B,
            TOP_UP_ColorList[9].R,TOP_UP_ColorList[9].G,TOP_UP_ColorList[9].B,
            TOP_UP_ColorList[10].R,TOP_UP_ColorList[10].G,TOP_UP_ColorList[10].B,
            TOP_UP_ColorList[11].R,TOP_UP_ColorList[11].G,TOP_UP_ColorList[11].B,
            TOP_UP_ColorList[12].R,TOP_UP_ColorList[12].G,TOP_UP_ColorList[12].B,
            TOP_UP_ColorList[13].R,TOP_UP_ColorList[13].G,TOP_UP_ColorList[13].B,
            TOP_UP_ColorList[14].R,TOP_UP_ColorList[14].G,TOP_UP_ColorList[14].B,
            TOP_UP_ColorList[15].R,TOP_UP_ColorList[15].G,TOP_UP_ColorList[15].B,
            TOP_UP_ColorList[16].R,TOP_UP_ColorList[16].G,TOP_UP_ColorList[16].B,
            TOP_UP_ColorList[17].R,TOP_UP_ColorList[17].G,TOP_UP_ColorList[17].B,
            TOP_UP_ColorList[18].R,TOP_UP_ColorList[18].G,TOP_UP_ColorList[18].B,
            TOP_UP_ColorList[19].R,TOP_UP_ColorList[19].G,TOP_UP_ColorList[19].B,
            TOP_UP_ColorList[20].R,TOP_UP_ColorList[20].G,TOP_UP_ColorList[20].B,
            TOP_UP_ColorList[21].R,TOP_UP_ColorList[21].G,TOP_UP_ColorList[21].B,
            TOP_UP_ColorList[22].R,TOP_UP_ColorList[22].G,TOP_UP_ColorList[22].B,
            TOP_UP_ColorList[23].R,TOP_UP_ColorList[23].G,TOP_UP_ColorList[23].B,
            //24颗灯珠
            TOP_DOWN_ColorList[0].R,TOP_DOWN_ColorList[0].G,TOP_DOWN_ColorList[0].B,
            TOP_DOWN_ColorList[1].R,TOP_DOWN_ColorList[1].G,TOP_DOWN_ColorList[1].B,
            TOP_DOWN_ColorList[2].R,TOP_DOWN_ColorList[2].G,TOP_DOWN_ColorList[2].B,
            TOP_DOWN_ColorList[3].R,TOP_DOWN_ColorList[3].G,TOP_DOWN_ColorList[3].B,
            TOP_DOWN_ColorList[4].R,TOP_DOWN_ColorList[4].G,TOP_DOWN_ColorList[4].B,
            TOP_DOWN_ColorList[5].R,TOP_DOWN_ColorList[5].G,TOP_DOWN_ColorList[5].B,
            TOP_DOWN_ColorList[6].R,TOP_DOWN_ColorList[6].G,TOP_DOWN_ColorList[6].B,
            TOP_DOWN_ColorList[7].R,TOP_DOWN_ColorList[7].G,TOP_DOWN_ColorList[7].B,
            TOP_DOWN_ColorList[8].R,TOP_DOWN_ColorList[8].G,TOP_DOWN_ColorList[8].B,
            TOP_DOWN_ColorList[9].R,TOP_DOWN_ColorList[9].G,TOP_DOWN_ColorList[9].B,
            TOP_DOWN_ColorList[10].R,TOP_DOWN_ColorList[10].G,TOP_DOWN_ColorList[10].B,
            TOP_DOWN_ColorList[11].R,TOP_DOWN_ColorList[11].G,TOP_DOWN_ColorList[11].B,
            TOP_DOWN_ColorList[12].R,TOP_DOWN_ColorList[12].G,TOP_DOWN_ColorList[12].B,
            TOP_DOWN_ColorList[13].R,TOP_DOWN_ColorList[13].G,TOP_DOWN_ColorList[13].B,
            TOP_DOWN_ColorList[14].R,TOP_DOWN_ColorList[14].G,TOP_DOWN_ColorList[14].B,
            TOP_DOWN_ColorList[15].R,TOP_DOWN_ColorList[15].G,TOP_DOWN_ColorList[15].B,
            TOP_DOWN_ColorList[16].R,TOP_DOWN_ColorList[16].G,TOP_DOWN_ColorList[16].B,
            TOP_DOWN_ColorList[17].R,TOP_DOWN_ColorList[17].G,TOP_DOWN_ColorList[17].B,
            TOP_DOWN_ColorList[18].R,TOP_DOWN_ColorList[18].G,TOP_DOWN_ColorList[18].B,
            TOP_DOWN_ColorList[19].R,TOP_DOWN_ColorList[19].G,TOP_DOWN_ColorList[19].B,
            TOP_DOWN_ColorList[20].R,TOP_DOWN_ColorList[20].G,TOP_DOWN_ColorList[20].B,
            TOP_DOWN_ColorList[21].R,TOP_DOWN_ColorList[21].G,TOP_DOWN_ColorList[21].B,
            TOP_DOWN_ColorList[22].R,TOP_DOWN_ColorList[22].G,TOP_DOWN_ColorList[22].B,
            TOP_DOWN_ColorList[23].R,TOP_DOWN_ColorList[23].G,TOP_DOWN_ColorList[23].B,
            (byte)DefaultStoreToFlash

            };
            // The returned array is always 168 bytes. No checksum or padding is added here.
            return bytes;
        }

    }
}
