/*
 * Builds the 168-byte lighting command for a monitor that reports 21 LEDs, right-to-left order, a
 * red default colour and a static default mode. The overridden properties and Get methods return
 * only fixed values. GetLEDCommands makes a new frame on every call from the public Speed,
 * Brightness and CORSAIR_Opt1 fields, the first 24 entries of each colour list and the base
 * class's DefaultStoreToFlash. Callers therefore set those fields and list entries before asking
 * for the command, and later edits show up in the next frame.
 */
using MysticLightLibrary.Interface;
using System.Collections.Generic;

namespace MysticLightLibrary.Command
{
    class CommandProtocolVer30 : NuvotonCmdBase
    {

        
        /// <summary>
        /// Frame size: 23 header bytes, 24 LEDs × 3 bytes for each of the two lists (72 + 72), and
        /// 1 flash byte, giving 168. The sized array initializer in BuildCommandDates must supply
        /// exactly this many values, or it fails to compile.
        /// </summary>
        private const int commandlen = 168;
        /// <summary>
        /// Written at offset 0 of every frame.
        /// </summary>
        private const byte Header = 114; //Fixed
        /// <summary>
        /// These four private arrays stay all zeros as created, so offsets 2–4, 7–9, 13–15 and
        /// 18–20 of the frame carry zero bytes.
        /// </summary>
        private byte[] TOP_UP_Color1 = new byte[3];
        private byte[] TOP_UP_Color2 = new byte[3];
        private byte[] TOP_DOWN_Color1 = new byte[3];
        private byte[] TOP_DOWN_Color2 = new byte[3];

        /// <summary>
        /// Each is written twice per frame: Speed at offsets 5 and 16, Brightness at offsets 6 and
        /// 17. They are read again on every build, so changes take effect in the next
        /// GetLEDCommands call.
        /// </summary>
        public byte Speed = 1;
        public byte Brightness = 100;
        /// <summary>
        /// Defaults to 0. It goes to offsets 10 and 21, and CORSAIR_Opt2 goes to offsets 11 and 22.
        /// </summary>
        public byte CORSAIR_Opt1;
        private const byte CORSAIR_Opt2 = 0;  //Fixed

        /// <summary>
        /// Holds 48 entries, but only indices 0–23 are read. Entry i lands at offsets 23 + 3i to 25
        /// + 3i; for example, entry 5 fills bytes 38, 39 and 40. If the list has fewer than 24
        /// entries, the build throws ArgumentOutOfRangeException.
        /// </summary>
        public List<LEDColor> TOP_UP_ColorList = new List<LEDColor>
	{
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =    0, B = 0}
        };
        /// <summary>
        /// Entry i lands at offsets 95 + 3i to 97 + 3i. Entry 0 fills 95–97 and entry 23 fills
        /// 164–166, just before the flash byte at 167.
        /// </summary>
        public List<LEDColor> TOP_DOWN_ColorList = new List<LEDColor>
	{
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =   0, B = 0},
        new LEDColor{R = 255, G =    0, B = 0}
        };

        /// <summary>
        /// This is a value type, so the list indexer returns a copy and TOP_UP_ColorList[i].R = x
        /// does not compile. To change one LED, assign a whole new LEDColor to the list slot.
        /// </summary>
        public struct LEDColor
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
        }
          
        /// <summary>
        /// A fixed count reported to callers. The frame layout does not use it.
        /// </summary>
        public override int LEDCount
        {
            get
            {
                return 21;
            }
        }

        public override LEDDirection Direction
        {
            get
            {
                return LEDDirection.RightToLeft;
            }
        }

        public override System.Windows.Media.Color DefaultColor
        {
            get
            {
                return System.Windows.Media.Colors.Red;
            }
        }

        public override LightingMode DefaultLightingMode
        {
            get
            {
                return LightingMode.Static;
            }
        }

        public override MonitorType GetMonitorType()
        {
            return MonitorType.MPG;
        }

        public override NuvotonVer GetVersion()
        {
            return NuvotonVer.V30;
        }

        /// <summary>
        /// Returns a new array each time, so the caller can change it without affecting later
        /// frames.
        /// </summary>
        public override byte[] GetLEDCommands()
        {
            return this.BuildCommandDates();
        }

        /// <summary>
        /// Casts the LED number to the ModeB_TOP_DOWN_LEDNumberByte enum and returns that member's
        /// R, G and B attribute values as a three-element list in that order.
        /// </summary>
        public override List<int> GetColorNumberByte(int lednumber)
        {
            CommandAttribute command = CommandAttribute.ExtractAttribute((ModeB_TOP_DOWN_LEDNumberByte)lednumber);
            return new List<int>
            {
               (int)command.Color_R_AttributeValue,
               (int)command.Color_G_AttributeValue,
               (int)command.Color_B_AttributeValue
            };
        }


        /// <summary>
        /// Build mode command
        /// </summary>
        private byte[] BuildCommandDates()
        {
            // Layout: 0 Header, 1 fixed 1, 2–11 first block, 12 fixed 1, 13–22 second block, 23–94
            // TOP_UP colours, 95–166 TOP_DOWN colours, 167 flash flag.
            byte[] ledcommand = new byte[commandlen]
            {
                Header,
                1,
                TOP_UP_Color1[0],
                TOP_UP_Color1[1],
                TOP_UP_Color1[2],
                Speed,
                Brightness,
                TOP_UP_Color2[0],
                TOP_UP_Color2[1],
                TOP_UP_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                1,
                TOP_DOWN_Color1[0],
                TOP_DOWN_Color1[1],
                TOP_DOWN_Color1[2],
               Speed,
                Brightness,
                TOP_DOWN_Color2[0],
                TOP_DOWN_Color2[1],
                TOP_DOWN_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,

                // headerled color1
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

                // headerled color2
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
                // DefaultStoreToFlash 1=Store value in flash, 0=Non-store value in flash
                (byte)DefaultStoreToFlash
            };
            // The array is new to this call and is not kept on the instance.
            return ledcommand;
        }
    }
}
