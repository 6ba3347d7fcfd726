/*
 * Builds the byte packet that sets an MPG monitor's lighting under the V33 protocol, by overriding
 * members of NuvotonCmdBase. Callers first set the public fields Speed, Brightness, CORSAIR_Opt1
 * and the two color lists, then call GetLEDCommands. That call reads all of this state at that
 * moment into a new 168-byte array. The packet is one header byte, two 11-byte settings sections,
 * two 72-byte per-LED color runs and one trailing byte. GetColorNumberByte works apart from the
 * packet: it looks up three attribute values for an LED number through CommandAttribute.
 */
using MysticLightLibrary.Interface;
using System.Collections.Generic;
using System.Windows.Media;

namespace MysticLightLibrary.Command
{
    /// <summary>
    /// Inherits DefaultStoreToFlash from NuvotonCmdBase, and that value fills the last byte of
    /// every packet this class builds.
    /// </summary>
    internal class CommandProtocolVer33 : NuvotonCmdBase
    {
        /// <summary>
        /// Its three bytes are copied in index order to packet offsets 2 to 4. Because new byte[3]
        /// is zero-filled, they are sent as 0 unless something assigns them.
        /// </summary>
        private byte[] TOP_UP_Color1 = new byte[3];

        /// <summary>
        /// Copied in index order to packet offsets 7 to 9, after Speed and Brightness in the first
        /// settings section.
        /// </summary>
        private byte[] TOP_UP_Color2 = new byte[3];

        /// <summary>
        /// Copied in index order to packet offsets 13 to 15, the start of the second settings
        /// section.
        /// </summary>
        private byte[] TOP_DOWN_Color1 = new byte[3];

        /// <summary>
        /// Copied in index order to packet offsets 18 to 20. Like the other three arrays, it must
        /// keep at least three elements, or building the packet throws IndexOutOfRangeException.
        /// </summary>
        private byte[] TOP_DOWN_Color2 = new byte[3];
        /// <summary>
        /// Written to offsets 10 and 21, so both settings sections always carry the same value. It
        /// defaults to 0 as a field default.
        /// </summary>
        public byte CORSAIR_Opt1;

        /// <summary>
        /// Written to offsets 5 and 16, so the two sections cannot have different speeds. No range
        /// check is done here, so any byte value is sent as given.
        /// </summary>
        public byte Speed = 1;

        /// <summary>
        /// Written to offsets 6 and 17. The default is 100, and values are not clamped here, so a
        /// caller that needs a range must enforce it first.
        /// </summary>
        public byte Brightness = 100;

        /// <summary>
        /// Equals the length BuildCommandDates produces: 1 header + 11 + 11 settings + 72 + 72
        /// color bytes + 1 trailing byte = 168.
        /// </summary>
        private const int commandlen = 168;
        /// <summary>
        /// Always the first byte, at offset 0, of every packet.
        /// </summary>
        private const byte Header = 0x72;
        /// <summary>
        /// Const, so offsets 11 and 22 are always 0 whatever a caller sets.
        /// </summary>
        private const byte CORSAIR_Opt2 = 0;

        /// <summary>
        /// Only indices 0 through 23 are read. Each entry goes to offset 23 + 3*i in R, G, B order,
        /// so index 5 fills offsets 38 to 40. The list must hold at least 24 entries when a packet
        /// is built, or the List indexer throws ArgumentOutOfRangeException. Every default entry is
        /// 255, 0, 0.
        /// </summary>
        public List<LEDColor> TOP_UP_ColorList = new List<LEDColor>()
        {
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
        };

        /// <summary>
        /// Only indices 0 through 23 are read. Each entry goes to offset 95 + 3*i, so index 23
        /// lands at 164 to 166, just before the trailing byte at 167. The same 24-entry minimum
        /// applies as for the upper list.
        /// </summary>
        public List<LEDColor> TOP_DOWN_ColorList = new List<LEDColor>()
        {
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
new LEDColor{
   R=255,G=0,B=0
},
        };
        public override int LEDCount => 7;
        /// <summary>
        /// Reported to callers through the base type; the packet layout itself does not depend on
        /// it.
        /// </summary>
        public override LEDDirection Direction => LEDDirection.LeftToRight;
        /// <summary>
        /// Colors.Red is 255, 0, 0, the same value every default entry of both color lists holds.
        /// </summary>
        public override Color DefaultColor => Colors.Red;
        public override LightingMode DefaultLightingMode => LightingMode.Static;
        public override MonitorType GetMonitorType()
        {
            // Identifies the monitor family this command layout serves, so callers can pick this
            // class among other NuvotonCmdBase subclasses.
            return MonitorType.MPG;
        }
        public override NuvotonVer GetVersion()
        {
            // Paired with the fixed header 0x72 and the 168-byte layout built below.
            return NuvotonVer.V33;
        }
        /// <summary>
        /// Packet entry point for callers of the base type.
        /// </summary>
        public override byte[] GetLEDCommands()
        {
            // Each call builds a new array from the current field values, so changing a field
            // later does not alter a packet already returned.
            return BuildCommandDates();
        }
        /// <summary>
        /// lednumber is cast straight to ModeB_TOP_DOWN_LEDNumberByte. A C# integer-to-enum cast
        /// succeeds even for values the enum does not define, so no validation happens at this
        /// point.
        /// </summary>
        public override List<int> GetColorNumberByte(int lednumber)
        {
            CommandAttribute result = CommandAttribute.ExtractAttribute((ModeB_TOP_DOWN_LEDNumberByte)lednumber);
            // Always three elements, in R, G, B order, taken from the attribute that
            // ExtractAttribute returns.
            return new List<int>{
                result.Color_R_AttributeValue,result.Color_G_AttributeValue,result.Color_B_AttributeValue
            };
        }

        /// <summary>
        /// Offsets: 0 header; 1 to 11 first section (literal 1, TOP_UP_Color1, Speed, Brightness,
        /// TOP_UP_Color2, CORSAIR_Opt1, CORSAIR_Opt2); 12 to 22 the same fields for the lower side;
        /// 23 to 94 upper colors; 95 to 166 lower colors; 167 DefaultStoreToFlash.
        /// </summary>
        private byte[] BuildCommandDates()
        {
            // Reordering or adding an element shifts every later offset and changes the length
            // away from commandlen, so insert a new field only where the layout requires it. The
            // final element is narrowed to a byte, so only its low eight bits are sent.
            return new byte[]{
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
        }

        /// <summary>
        /// A value type, so List&lt;LEDColor&gt; indexing returns a copy. Writing list[i].R = x
        /// does not compile; to change a color, assign a whole new LEDColor to list[i].
        /// </summary>
        public struct LEDColor
        {
            /// <summary>
            /// Each channel is a full byte, 0 to 255, copied unchanged into the packet.
            /// </summary>
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
        }
    }
}
