/*
 * Builds the 168-byte V41 lighting command from values held in the object's public fields and
 * private colour buffers. Callers set Speed, Brightness, CORSAIR_Opt1 and the two per-LED colour
 * lists, then call GetLEDCommands. GetLEDCommands calls BuildCommandDates, which copies every
 * field as it stands at that moment into a new array. The array holds a header, one settings block
 * for each of the two zones, 24 RGB triples per zone and a final store-to-flash byte. The other
 * overrides return fixed values: LED count, order, default colour and mode, monitor type and
 * protocol version. GetColorNumberByte maps an LED number to three values through enum attributes.
 */
using System.Collections.Generic;
using System.Windows.Media;
using MysticLightLibrary.Interface;

namespace MysticLightLibrary.Command
{
    // 不确定型号
    internal class CommandProtocolVer41 : NuvotonCmdBase
    {
        /// <summary>
        /// One LED's colour as three bytes in red, green, blue order, the same order
        /// BuildCommandDates writes them. It is a struct, so the List indexer hands back a copy. To
        /// change one LED, assign a whole new LEDColor to that list index; setting R, G or B on an
        /// indexed list element does not compile.
        /// </summary>
        public struct LEDColor
        {
            public byte R
            {
                get; set;
            }

            public byte G
            {
                get; set;
            }

            public byte B
            {
                get; set;
            }
        }

        //Corsair User Mode
        public byte CORSAIR_Opt1;

        private const byte CORSAIR_Opt2 = 0;

        /// <summary>
        /// Length of the array BuildCommandDates produces: 1 header + 1 constant + 10 upper zone
        /// block + 1 constant + 10 lower zone block + 72 upper colour bytes + 72 lower colour bytes
        /// + 1 flash byte = 168. Keep it equal to that sum if the layout changes.
        /// </summary>
        private const int commandlen = 168;

        /// <summary>
        /// Always the first byte, index 0, of the built command.
        /// </summary>
        private const byte Header = 0x72;//114

        #region GetCommand
        /// <summary>
        /// Three-byte colour buffers read at indices 0 to 2 by BuildCommandDates, so each must keep
        /// a length of at least three. They start zero-filled, so their slots in the command are
        /// zero until something writes into them.
        /// </summary>
        private byte[] TOP_UP_Color1 = new byte[3];

        private byte[] TOP_UP_Color2 = new byte[3];

        /// <summary>
        /// The lower zone's pair, laid out in the second settings block in the same positions as
        /// the upper pair in the first.
        /// </summary>
        private byte[] TOP_DOWN_Color1 = new byte[3];

        private byte[] TOP_DOWN_Color2 = new byte[3];

        /// <summary>
        /// Written into both zone settings blocks, at indices 5 and 16, so both zones always get
        /// the same speed value.
        /// </summary>
        public byte Speed = 1;

        /// <summary>
        /// Shared by both zones the same way, at indices 6 and17. No range check is made here;
        /// whatever byte is stored goes out unchanged, starting at 100.
        /// </summary>
        public byte Brightness = 100;

        //TOP_UP
        public List<LEDColor> TOP_UP_ColorList = new List<LEDColor>()
        {
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 }
        };

        //TOP_DOWN
        public List<LEDColor> TOP_DOWN_ColorList = new List<LEDColor>()
        {
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 },
            new LEDColor{R = 0xFF, G = 0x00 , B = 0x00 }
        };
        #endregion
        #region Public override method implementation

        public override int LEDCount
        {
            get
            {
                // Reports a fixed 14 to callers. This figure is separate from the 24 colour
                // triples per zone that BuildCommandDates writes.
                return 14;
            }
        }

        //
        // Summary:
        //     LED顺序
        public override LEDDirection Direction
        {
            get
            {
                return LEDDirection.RightToLeft;
            }
        }

        public override Color DefaultColor
        {
            get
            {
                // Matches the 0xFF, 0x00, 0x00 values both colour lists start with, so a freshly
                // built object already sends red in every LED slot.
                return Colors.Red;
            }
        }

        public override LightingMode DefaultLightingMode
        {
            get
            {
                // Fixed default reported to callers; BuildCommandDates does not read it.
                return LightingMode.Static;
            }
        }

        //
        // Summary:
        //     显示器型号
        public override MonitorType GetMonitorType()
        {
            return MonitorType.MPG;
        }

        //
        // Summary:
        //     协议版本号
        public override NuvotonVer GetVersion()
        {
            return NuvotonVer.V41;

        }
        //
        // Summary:
        //     获取指令
        public override byte[] GetLEDCommands()
        {
            // Each call builds a new array from the current field values, so later changes to the
            // fields do not alter an array already returned.
            return BuildCommandDates();
        }
        public override List<int> GetColorNumberByte(int lednumber)
        {
            // Casts the LED number straight to ModeB_TOP_DOWN_LEDNumberByte with no range check
            // here. It then reads that member's attribute through
            // CommandAttribute.ExtractAttribute. Every number is looked up through that one enum,
            // whichever zone the caller has in mind.
            CommandAttribute attr = CommandAttribute.ExtractAttribute((ModeB_TOP_DOWN_LEDNumberByte)lednumber);

            // Three values in R, G, B order, matching the order of each colour triple in the
            // command array.
            return new List<int> {
                attr.Color_R_AttributeValue,
                attr.Color_G_AttributeValue,
                attr.Color_B_AttributeValue
            };
        }
        #endregion

        #region 
        //方法GetLEDCommands()
        private byte[] BuildCommandDates()
        {
            // Layout by index: 0 header; 1 constant 1; 2-4 upper colour 1; 5 Speed; 6 Brightness;
            // 7-9 upper colour 2; 10 CORSAIR_Opt1; 11 zone option 0; 12 constant 1; 13-22 the
            // lower zone block in the same order; 23-94 upper LED colours; 95-166 lower LED
            // colours; 167 flash flag. Upper LED n starts at 23 + 3n and lower LED n at 95 + 3n.
            // For example, upper entry 2 fills 29, 30 and 31. Only entries 0 to 23 of each list
            // are read. Both lists must keep at least 24 entries, or the indexer throws
            // ArgumentOutOfRangeException.
            byte[] Command = new byte[]
            {
                Header,//72
                1,
                TOP_UP_Color1[0],
                TOP_UP_Color1[1],
                TOP_UP_Color1[2],
                Speed,
                Brightness,
                TOP_UP_Color2[0],
                TOP_UP_Color2[1],
                TOP_UP_Color2[2],
                CORSAIR_Opt1,   //Mode Option
                0,              //Zone Option
                1,              //信号
                TOP_DOWN_Color1[0],
                TOP_DOWN_Color1[1],
                TOP_DOWN_Color1[2],
                Speed,
                Brightness,
                TOP_DOWN_Color2[0],
                TOP_DOWN_Color2[1],
                TOP_DOWN_Color2[2],
                CORSAIR_Opt1,
                0,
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
            // The last element, index 167, is DefaultStoreToFlash from the base class narrowed to
            // one byte by the cast. The array is created on each call and not kept by the object,
            // so callers may change it freely.
            return Command;
        }
        #endregion
    }
}
