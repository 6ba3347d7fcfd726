/*
 * Serializes the lighting settings for protocol version V34 into one fixed-length byte command,
 * and reports the fixed LED count, direction, default color, mode, monitor type and version. The
 * state lives in fields: the public Speed, Brightness, option byte and two color lists, plus
 * private per-zone color arrays. GetLEDCommands reads these fields only at call time, through
 * BuildCommandDates, so they must be set before each call. The command holds two zones, TOP_UP
 * then TOP_DOWN. Each zone has a short settings block, the two zones' RGB lists follow later, and
 * one final store-to-flash byte ends it. GetColorNumberByte is separate from the command bytes: it
 * maps an LED number to three attribute values read from an enum.
 */
using System.Collections.Generic;
using System.Windows.Media;
using MysticLightLibrary.Interface;

namespace MysticLightLibrary.Command
{
    internal class CommandProtocolVer34 : NuvotonCmdBase
    {
        /// <summary>
        /// Public option byte that is copied unchanged into both zone blocks, at offsets 10 and 21.
        /// As a byte field it starts at 0 until a caller sets it.
        /// </summary>
        public byte CORSAIR_Opt1;

        /// <summary>
        /// These four values are fixed facts reported through the base class. None of them is
        /// written into the bytes that BuildCommandDates produces.
        /// </summary>
        public override int LEDCount => 9;
        public override LEDDirection Direction => LEDDirection.LeftToRight;
        public override Color DefaultColor => Colors.Red;
        public override LightingMode DefaultLightingMode => LightingMode.Static;

        /// <summary>
        /// The 168 bytes break down as follows. The TOP_UP block is 2+3+2+3+2 = 12 bytes. The
        /// TOP_DOWN block is 1+3+2+3+2 = 11 bytes. The two color lists add 2×24×3 = 144 bytes, and
        /// the trailing flash byte adds 1. That gives 12+11+144+1 = 168, which is exactly what
        /// BuildCommandDates emits.
        /// </summary>
        private const int commandlen = 168;

        /// <summary>
        /// Always the first byte of the command, at offset 0. It is followed by a literal 0x01 at
        /// offset 1.
        /// </summary>
        private const byte Header = 0x72;
        /// <summary>
        /// Primary and secondary RGB colors for the TOP_UP block, each held as R, G, B. Both start
        /// as zeros and are written at offsets 2-4 and 7-9.
        /// </summary>
        private byte[] TOP_UP_Color1 = new byte[3];
        private byte[] TOP_UP_Color2 = new byte[3];

        /// <summary>
        /// Primary and secondary RGB colors for the TOP_DOWN block, written at offsets 13-15 and
        /// 18-20.
        /// </summary>
        private byte[] TOP_DOWN_Color1 = new byte[3];
        private byte[] TOP_DOWN_Color2 = new byte[3];

        /// <summary>
        /// Both zones share these two bytes. Speed and Brightness are written at offsets 5-6 for
        /// TOP_UP and again at 16-17 for TOP_DOWN, so the two zones cannot differ in them.
        /// </summary>
        public byte Speed = 1;
        public byte Brightness = 100;
        /// <summary>
        /// Second option byte, fixed at zero. It appears at offsets 11 and 22, right after the
        /// public option byte in each block.
        /// </summary>
        const byte CORSAIR_Opt2 = 0x00;

        /// <summary>
        /// Because LEDColor is a struct, a list indexer returns a copy. So list[i].R = x does not
        /// compile, and a color must be changed by assigning a whole new LEDColor to list[i].
        /// </summary>
        public struct LEDColor
        {
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
        }

        /// <summary>
        /// Holds 48 entries, all full red (R = 0xFF). BuildCommandDates reads only indices 0-23,
        /// and places them at offsets 23-94. The list is public and can be replaced. If it has
        /// fewer than 24 entries, the List indexer throws ArgumentOutOfRangeException while the
        /// command is being built.
        /// </summary>
        public List<LEDColor> TOP_UP_ColorList = new List<LEDColor>
        {
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }
        };

        /// <summary>
        /// Follows the same rules as TOP_UP_ColorList: 48 red entries, of which indices 0-23 are
        /// serialized, here at offsets 95-166. Entry n lands at 95 + 3n, so index 23 occupies
        /// offsets 164-166.
        /// </summary>
        public List<LEDColor> TOP_DOWN_ColorList = new List<LEDColor>
        {
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }  ,
            new LEDColor{ R = 0xFF,G = 0x00,B = 0x00 }
        };

        /// <summary>
        /// Returns a constant, so every instance reports MPG whatever its field values are.
        /// </summary>
        public override MonitorType GetMonitorType()
        {
            return MonitorType.MPG;
        }

        /// <summary>
        /// Returns a constant version tag that matches the byte layout built in BuildCommandDates.
        /// </summary>
        public override NuvotonVer GetVersion()
        {
            return NuvotonVer.V34;
        }

        /// <summary>
        /// Builds a new array on every call from the current field values. Changes to Speed,
        /// Brightness, the option byte or the color lists take effect in the next command returned,
        /// and never in arrays already handed out.
        /// </summary>
        public override byte[] GetLEDCommands()
        {
            return BuildCommandDates();
        }

        /// <summary>
        /// Casts lednumber straight to ModeB_TOP_DOWN_LEDNumberByte. A C# enum cast does not check
        /// that the number is a defined member. The method then returns the extracted attribute's
        /// R, G and B values as a three-element list in that order.
        /// </summary>
        public override List<int> GetColorNumberByte(int lednumber)
        {
            var command = CommandAttribute.ExtractAttribute((ModeB_TOP_DOWN_LEDNumberByte)lednumber);
            return new List<int> { command.Color_R_AttributeValue, command.Color_G_AttributeValue, command.Color_B_AttributeValue };
        }

        /// <summary>
        /// Builds the bytes in a fixed order that the offsets elsewhere depend on, so inserting or
        /// removing any element shifts every later offset and changes the 168-byte total.
        /// </summary>
        private byte[] BuildCommandDates()
        {
            // Layout by offset: Header 0, 0x01 at 1, TOP_UP color1 at 2-4, Speed 5, Brightness 6,
            // TOP_UP color2 at 7-9, option bytes at 10-11, the literal 0x01 at 12, TOP_DOWN color1
            // at 13-15, Speed 16, Brightness 17, TOP_DOWN color2 at 18-20, option bytes at 21-22,
            // TOP_UP list at 23-94, TOP_DOWN list at 95-166, and the flash byte at 167. For
            // example, TOP_UP_ColorList[5] occupies offsets 23+15 = 38 through 40.
            List<byte> cmds = new List<byte>
            {
                Header, 0x01,
                TOP_UP_Color1[0],TOP_UP_Color1[1],TOP_UP_Color1[2],
                Speed,Brightness,
                TOP_UP_Color2[0],TOP_UP_Color2[1],TOP_UP_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                0x01, //LEDNumber
                TOP_DOWN_Color1[0],TOP_DOWN_Color1[1],TOP_DOWN_Color1[2],
                Speed,Brightness,
                TOP_DOWN_Color2[0],TOP_DOWN_Color2[1],TOP_DOWN_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                //Custom color 1
                TOP_UP_ColorList[0].R,TOP_UP_ColorList[0].G,TOP_UP_ColorList[0].B, //RGB color1 
                TOP_UP_ColorList[1].R,TOP_UP_ColorList[1].G,TOP_UP_ColorList[1].B, //RGB color2 
                TOP_UP_ColorList[2].R,TOP_UP_ColorList[2].G,TOP_UP_ColorList[2].B, //RGB color3 
                TOP_UP_ColorList[3].R,TOP_UP_ColorList[3].G,TOP_UP_ColorList[3].B, //RGB color4 
                TOP_UP_ColorList[4].R,TOP_UP_ColorList[4].G,TOP_UP_ColorList[4].B, //RGB color5 
                TOP_UP_ColorList[5].R,TOP_UP_ColorList[5].G,TOP_UP_ColorList[5].B, //RGB color6 
                TOP_UP_ColorList[6].R,TOP_UP_ColorList[6].G,TOP_UP_ColorList[6].B, //RGB color7 
                TOP_UP_ColorList[7].R,TOP_UP_ColorList[7].G,TOP_UP_ColorList[7].B, //RGB color8 
                TOP_UP_ColorList[8].R,TOP_UP_ColorList[8].G,TOP_UP_ColorList[8].B, //RGB color9 
                TOP_UP_ColorList[9].R,TOP_UP_ColorList[9].G,TOP_UP_ColorList[9].B, //RGB color10 
                TOP_UP_ColorList[10].R,TOP_UP_ColorList[10].G,TOP_UP_ColorList[10].B, //RGB color11 
                TOP_UP_ColorList[11].R,TOP_UP_ColorList[11].G,TOP_UP_ColorList[11].B, //RGB color12 
                TOP_UP_ColorList[12].R,TOP_UP_ColorList[12].G,TOP_UP_ColorList[12].B, //RGB color13 
                TOP_UP_ColorList[13].R,TOP_UP_ColorList[13].G,TOP_UP_ColorList[13].B, //RGB color14 
                TOP_UP_ColorList[14].R,TOP_UP_ColorList[14].G,TOP_UP_ColorList[14].B, //RGB color15 
                TOP_UP_ColorList[15].R,TOP_UP_ColorList[15].G,TOP_UP_ColorList[15].B, //RGB color16 
                TOP_UP_ColorList[16].R,TOP_UP_ColorList[16].G,TOP_UP_ColorList[16].B, //RGB color17 
                TOP_UP_ColorList[17].R,TOP_UP_ColorList[17].G,TOP_UP_ColorList[17].B, //RGB color18 
                TOP_UP_ColorList[18].R,TOP_UP_ColorList[18].G,TOP_UP_ColorList[18].B, //RGB color19 
                TOP_UP_ColorList[19].R,TOP_UP_ColorList[19].G,TOP_UP_ColorList[19].B, //RGB color20 
                TOP_UP_ColorList[20].R,TOP_UP_ColorList[20].G,TOP_UP_ColorList[20].B, //RGB color21 
                TOP_UP_ColorList[21].R,TOP_UP_ColorList[21].G,TOP_UP_ColorList[21].B, //RGB color22 
                TOP_UP_ColorList[22].R,TOP_UP_ColorList[22].G,TOP_UP_ColorList[22].B, //RGB color23 
                TOP_UP_ColorList[23].R,TOP_UP_ColorList[23].G,TOP_UP_ColorList[23].B,   //RGB color24
    
                TOP_DOWN_ColorList[0].R,TOP_DOWN_ColorList[0].G,TOP_DOWN_ColorList[0].B,//RGB color1 
                TOP_DOWN_ColorList[1].R,TOP_DOWN_ColorList[1].G,TOP_DOWN_ColorList[1].B, //RGB color2 
                TOP_DOWN_ColorList[2].R,TOP_DOWN_ColorList[2].G,TOP_DOWN_ColorList[2].B, //RGB color3 
                TOP_DOWN_ColorList[3].R,TOP_DOWN_ColorList[3].G,TOP_DOWN_ColorList[3].B, //RGB color4 
                TOP_DOWN_ColorList[4].R,TOP_DOWN_ColorList[4].G,TOP_DOWN_ColorList[4].B, //RGB color5 
                TOP_DOWN_ColorList[5].R,TOP_DOWN_ColorList[5].G,TOP_DOWN_ColorList[5].B, //RGB color6 
                TOP_DOWN_ColorList[6].R,TOP_DOWN_ColorList[6].G,TOP_DOWN_ColorList[6].B, //RGB color7 
                TOP_DOWN_ColorList[7].R,TOP_DOWN_ColorList[7].G,TOP_DOWN_ColorList[7].B, //RGB color8 
                TOP_DOWN_ColorList[8].R,TOP_DOWN_ColorList[8].G,TOP_DOWN_ColorList[8].B, //RGB color9 
                TOP_DOWN_ColorList[9].R,TOP_DOWN_ColorList[9].G,TOP_DOWN_ColorList[9].B, //RGB color10 
                TOP_DOWN_ColorList[10].R,TOP_DOWN_ColorList[10].G,TOP_DOWN_ColorList[10].B, //RGB color11 
                TOP_DOWN_ColorList[11].R,TOP_DOWN_ColorList[11].G,TOP_DOWN_ColorList[11].B, //RGB color12 
                TOP_DOWN_ColorList[12].R,TOP_DOWN_ColorList[12].G,TOP_DOWN_ColorList[12].B, //RGB color13 
                TOP_DOWN_ColorList[13].R,TOP_DOWN_ColorList[13].G,TOP_DOWN_ColorList[13].B, //RGB color14 
                TOP_DOWN_ColorList[14].R,TOP_DOWN_ColorList[14].G,TOP_DOWN_ColorList[14].B, //RGB color15 
                TOP_DOWN_ColorList[15].R,TOP_DOWN_ColorList[15].G,TOP_DOWN_ColorList[15].B, //RGB color16 
                TOP_DOWN_ColorList[16].R,TOP_DOWN_ColorList[16].G,TOP_DOWN_ColorList[16].B, //RGB color17 
                TOP_DOWN_ColorList[17].R,TOP_DOWN_ColorList[17].G,TOP_DOWN_ColorList[17].B, //RGB color18 
                TOP_DOWN_ColorList[18].R,TOP_DOWN_ColorList[18].G,TOP_DOWN_ColorList[18].B, //RGB color19 
                TOP_DOWN_ColorList[19].R,TOP_DOWN_ColorList[19].G,TOP_DOWN_ColorList[19].B, //RGB color20 
                TOP_DOWN_ColorList[20].R,TOP_DOWN_ColorList[20].G,TOP_DOWN_ColorList[20].B, //RGB color21 
                TOP_DOWN_ColorList[21].R,TOP_DOWN_ColorList[21].G,TOP_DOWN_ColorList[21].B, //RGB color22 
                TOP_DOWN_ColorList[22].R,TOP_DOWN_ColorList[22].G,TOP_DOWN_ColorList[22].B, //RGB color23 
                TOP_DOWN_ColorList[23].R,TOP_DOWN_ColorList[23].G,TOP_DOWN_ColorList[23].B,//RGB color24 
                (byte)DefaultStoreToFlash //Command finished,save command.
            };
            // List.ToArray copies the bytes into a new array of length 168. A caller can modify
            // the returned array without affecting this object's fields or later commands.
            return cmds.ToArray();
        }
    }
}
