/*
 * Produces two kinds of output for a 77-LED rear light in the Advanced command format. The first
 * is a 123-byte mode command: ten 12-byte strip blocks plus three trailing bytes. It is built
 * lazily, cached in command, and afterwards changed only in place by SetCommandSetting. The second
 * is a list of 725-byte colour commands, one per area in ledindextoAreaMapping, which
 * SetAdvancedLEDColor fills from a flat RGB byte list. GetAdvanceLEDCommandList stays empty until
 * SetAdvancedLEDColor has run. Speed, Brightness and CORSAIR_Opt1 are read only when the mode
 * command is first built.
 */
using MysticLightLibrary.Interface;
using System.Collections.Generic;
using System.Linq;

namespace MysticLightLibrary.Command
{
    class CommandProtocolVer49 : NuvotonCmdBase
    {
        
        /// <summary>
        /// Null until the first build. After that, the same array is returned and patched, so later
        /// changes to Speed or Brightness are not copied into it.
        /// </summary>
        private byte[] command;
        /// <summary>
        /// Points to whichever advanced buffer was built most recently by either builder overload.
        /// It is null before any build.
        /// </summary>
        private byte[] advancedCommands;
        
        /// <summary>
        /// Equals the literal 123 used in BuildCommandDates: 10 strips × 12 bytes + 3 trailing
        /// bytes.
        /// </summary>
        private const int commandlen = 123;
        /// <summary>
        /// Bytes 0–3 form the header, and colour data starts at COLOR_R. With one area of 231
        /// bytes, offsets 5–235 are filled and the rest stay zero.
        /// </summary>
        private const int advancedCommandLen = 725;
        private const byte Header = 130;
        private const byte advancedHeader = 83;
        /// <summary>
        /// Offset of the first colour byte in an advanced command. Colour byte j goes to j + 5.
        /// </summary>
        private const int COLOR_R = 5;

        /// <summary>
        /// With a value of 1, the loops in SetCommandSetting and SetMarqueeModeSetting touch only
        /// the first strip block (offsets 0–11).
        /// </summary>
        private const int stripCount = 1;
        /// <summary>
        /// All strip colour arrays stay zero as created, so every colour slot in the mode command
        /// is 0 when it is built.
        /// </summary>
        private byte[] ARGB_STRIP1_Color1 = new byte[3];
        private byte[] ARGB_STRIP1_Color2 = new byte[3];
        private byte[] ARGB_STRIP2_Color1 = new byte[3];
        private byte[] ARGB_STRIP2_Color2 = new byte[3];
        private byte[] ARGB_STRIP3_Color1 = new byte[3];
        private byte[] ARGB_STRIP3_Color2 = new byte[3];
        private byte[] ARGB_STRIP4_Color1 = new byte[3];
        private byte[] ARGB_STRIP4_Color2 = new byte[3];
        private byte[] ARGB_STRIP5_Color1 = new byte[3];
        private byte[] ARGB_STRIP5_Color2 = new byte[3];
        private byte[] ARGB_STRIP6_Color1 = new byte[3];
        private byte[] ARGB_STRIP6_Color2 = new byte[3];
        private byte[] ARGB_STRIP7_Color1 = new byte[3];
        private byte[] ARGB_STRIP7_Color2 = new byte[3];
        private byte[] ARGB_STRIP8_Color1 = new byte[3];
        private byte[] ARGB_STRIP8_Color2 = new byte[3];
        private byte[] ARGB_STRIP9_Color1 = new byte[3];
        private byte[] ARGB_STRIP9_Color2 = new byte[3];
        private byte[] ARGB_STRIP10_Color1 = new byte[3];
        private byte[] ARGB_STRIP10_Color2 = new byte[3];

        public byte Speed = 1;
        public byte Brightness = 100;
        /// <summary>
        /// Written at offset 2 of every advanced command.
        /// </summary>
        private const byte jtype = 3;
        public byte CORSAIR_Opt1;
        private const byte CORSAIR_Opt2 = 0;  //Fixed

        /// <summary>
        /// The key is the area number; it is written to byte 3 and is also used as the index into
        /// advancedCommandList, so keys must run 0..n-1. The value is (start, count) into the flat
        /// colour list: 231 = 77 LEDs × 3 bytes.
        /// </summary>
        private Dictionary<byte, (int, int)> ledindextoAreaMapping = new Dictionary<byte, (int, int)>
        {
            { 0, (0, 231) }
        };

        //advance comd list

        private List<byte[]> advancedCommandList = new List<byte[]>();
        

        /// <summary>
        /// 77 LEDs at 3 bytes each is the 231-byte count in ledindextoAreaMapping.
        /// </summary>
        public override int LEDCount
        {
            get
            {
                return 77;
            }
        }

        public override LEDDirection Direction
        {
            get
            {
                return LEDDirection.LeftToRight;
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

        public override LedLocation GetLedLocation()
        {
            return LedLocation.Rear;
        }

        /// <summary>
        /// Marks this device for the advanced per-area colour path served by
        /// GetAdvanceLEDCommandList.
        /// </summary>
        public override CommandFormat GetCommandFormat()
        {
            return CommandFormat.Advanced;
        }

        public override MonitorType GetMonitorType()
        {
            return MonitorType.MPG;
        }

        public override NuvotonVer GetVersion()
        {
            return NuvotonVer.V49;
        }

        /// <summary>
        /// Builds the command only once. BuildCommandDates assigns the command field itself, so the
        /// return value is not needed here.
        /// </summary>
        public override byte[] GetLEDCommands()
        {
            if (this.command == null)
            {
                this.BuildCommandDates();
            }
            return this.command;
        }

        /// <summary>
        /// Returns the R, G and B attribute values of the ModeB_TOP_DOWN_LEDNumberByte member that
        /// matches the LED number, in that order.
        /// </summary>
        public override List<int> GetColorNumberByte(int lednumber)
        {
            CommandAttribute argb_command = CommandAttribute.ExtractAttribute((ModeB_TOP_DOWN_LEDNumberByte)lednumber);
            return new List<int>
            {
               (int)argb_command.Color_R_AttributeValue,
               (int)argb_command.Color_G_AttributeValue,
               (int)argb_command.Color_B_AttributeValue
            };
        }

        /// <summary>
        /// Null until an advanced buffer has been built. After SetAdvancedLEDColor it is the buffer
        /// of the last area processed.
        /// </summary>
        public override byte[] GetAdvancedColorCommands()
        {
            return this.advancedCommands;
        }

        /// <summary>
        /// Edits the cached command in place. Anything obtained earlier from GetLEDCommands is the
        /// same array and sees the change.
        /// </summary>
        public override void SetCommandSetting(LightingMode mode)
        {
            if (this.command == null)
            {
                this.command = this.BuildCommandDates();
            }
            // Static is sent as the Advanced mode byte, so static colours go through the per-area
            // advanced commands.
            if (mode == LightingMode.Static)
            {
                mode = LightingMode.Advanced;
            }
            // Writes the mode to offset 12i + 1. With one strip, only offset 1 is written.
            for (int i = 0; i < stripCount; i++)
            {
                command[stripShift*i + 1] = (byte)mode;
            }
            // Offset 121 is the DefaultStoreToFlash slot: 120 strip bytes plus one zero come
            // before it.
            command[command.Length - 2] = 1;
        }

        /// <summary>
        /// The caller supplies a flat list of R,G,B bytes. Each area's slice, taken from
        /// ledindextoAreaMapping, replaces that area's entry in advancedCommandList.
        /// </summary>
        public override void SetAdvancedLEDColor(List<byte> colorList)
        {
            // Fills the list once with blank per-area commands. SetAdvancedLEDColorWithArea
            // assigns by index, which would throw ArgumentOutOfRangeException on an empty list.
            if (this.advancedCommandList.Count == 0)
            {
                for (byte j = 0; j < ledindextoAreaMapping.Count; j++)
                {
                    byte[] command = this.BuildAdvancedCommandDates(j);
                    advancedCommandList.Add(command);
                }
            }

            foreach (var item in ledindextoAreaMapping)
            {
                // Item2 is a count, not an end index. For area 0, GetRange(0, 231) needs at least
                // 231 bytes in colorList, or it throws ArgumentException.
                var range = colorList.GetRange(item.Value.Item1, item.Value.Item2);
                this.SetAdvancedLEDColorWithArea(item.Key, range);
            }
        }

        /// <summary>
        /// Matches the single entry in ledindextoAreaMapping.
        /// </summary>
        public override int GetLEDArea()
        {
            return 1;
        }

        /// <summary>
        /// Returns the live list, not a copy. It is empty until SetAdvancedLEDColor is first
        /// called.
        /// </summary>
        public override List<byte[]> GetAdvanceLEDCommandList()
        {
            return this.advancedCommandList;
        }

        /// <summary>
        /// Changes the caller's array in place; a null array is left alone.
        /// </summary>
        public override void SetMarqueeModeSetting(LightingMode mode, byte[] ledCommand)
        {
            if (ledCommand != null)
            {
                if (mode == LightingMode.Marquee)
                {
                    for(int i = 0; i < stripCount; i++)
                    {
                        // Offset 2 is the first colour byte of strip 1, and offset 10 is its
                        // CORSAIR_Opt1 slot. Marquee sets them to 0xFF and 0x80; any other mode
                        // clears both to 0.
                        ledCommand[stripShift*i+ 2] = 0xFF;
                        ledCommand[stripShift*i + 10] = 0X80;
                    }
                }
                else
                {
                    for (int i = 0; i < stripCount; i++)
                    {
                        ledCommand[stripShift*i + 2] = 0x00;
                        ledCommand[stripShift*i + 10] = 0X00;
                    }
                }
            }
            
        }

        /// <summary>
        /// Each strip block is 12 bytes. Block 1 holds Header, mode, Color1, Speed, Brightness,
        /// Color2, Opt1 and Opt2. Later blocks put 0 where Header, mode, Speed and Brightness would
        /// be. Offsets 120–122 are 0, the flash flag and 0.
        /// </summary>
        private byte[] BuildCommandDates()
        {
            this.command = new byte[123]
            {
                Header,
                0,
                ARGB_STRIP1_Color1[0],
                ARGB_STRIP1_Color1[1],
                ARGB_STRIP1_Color1[2],
                Speed,
                Brightness,
                ARGB_STRIP1_Color2[0],
                ARGB_STRIP1_Color2[1],
                ARGB_STRIP1_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                0,
                0,
                ARGB_STRIP2_Color1[0],
                ARGB_STRIP2_Color1[1],
                ARGB_STRIP2_Color1[2],
                0,
                0,
                ARGB_STRIP2_Color2[0],
                ARGB_STRIP2_Color2[1],
                ARGB_STRIP2_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                0,
                0,
                ARGB_STRIP3_Color1[0],
                ARGB_STRIP3_Color1[1],
                ARGB_STRIP3_Color1[2],
                0,
                0,
                ARGB_STRIP3_Color2[0],
                ARGB_STRIP3_Color2[1],
                ARGB_STRIP3_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                0,
                0,
                ARGB_STRIP4_Color1[0],
                ARGB_STRIP4_Color1[1],
                ARGB_STRIP4_Color1[2],
                0,
                0,
                ARGB_STRIP4_Color2[0],
                ARGB_STRIP4_Color2[1],
                ARGB_STRIP4_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                0,
                0,
                ARGB_STRIP5_Color1[0],
                ARGB_STRIP5_Color1[1],
                ARGB_STRIP5_Color1[2],
                0,
                0,
                ARGB_STRIP5_Color2[0],
                ARGB_STRIP5_Color2[1],
                ARGB_STRIP5_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                0,
                0,
                ARGB_STRIP6_Color1[0],
                ARGB_STRIP6_Color1[1],
                ARGB_STRIP6_Color1[2],
                0,
                0,
                ARGB_STRIP6_Color2[0],
                ARGB_STRIP6_Color2[1],
                ARGB_STRIP6_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                0,
                0,
                ARGB_STRIP7_Color1[0],
                ARGB_STRIP7_Color1[1],
                ARGB_STRIP7_Color1[2],
                0,
                0,
                ARGB_STRIP7_Color2[0],
                ARGB_STRIP7_Color2[1],
                ARGB_STRIP7_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                0,
                0,
                ARGB_STRIP8_Color1[0],
                ARGB_STRIP8_Color1[1],
                ARGB_STRIP8_Color1[2],
                0,
                0,
                ARGB_STRIP8_Color2[0],
                ARGB_STRIP8_Color2[1],
                ARGB_STRIP8_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                0,
                0,
                ARGB_STRIP9_Color1[0],
                ARGB_STRIP9_Color1[1],
                ARGB_STRIP9_Color1[2],
                0,
                0,
                ARGB_STRIP9_Color2[0],
                ARGB_STRIP9_Color2[1],
                ARGB_STRIP9_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                0,
                0,
                ARGB_STRIP10_Color1[0],
                ARGB_STRIP10_Color1[1],
                ARGB_STRIP10_Color1[2],
                0,
                0,
                ARGB_STRIP10_Color2[0],
                ARGB_STRIP10_Color2[1],
                ARGB_STRIP10_Color2[2],
                CORSAIR_Opt1,
                CORSAIR_Opt2,
                0,
                // DefaultStoreToFlash 1=Store value in flash, 0=Non-store value in flash
                (byte)DefaultStoreToFlash,
                0x00
            };
            return this.command;

        }

        /// <summary>
        /// Same layout as the area overload, with the area byte fixed at 0.
        /// </summary>
        private byte[] BuildAdvancedCommandDates()
        {
            this.advancedCommands = Enumerable.Repeat<byte>(0, advancedCommandLen).ToArray<byte>();
            this.advancedCommands[0] = advancedHeader;
            this.advancedCommands[1] = 37;
            this.advancedCommands[2] = jtype;
            this.advancedCommands[3] = 0;
            return this.advancedCommands;
        }

        private void SetAdvancedLEDColorWithArea(byte zone, List<byte> colorList)
        {
            // A new zeroed buffer each call, so entries already in advancedCommandList are
            // replaced rather than changed.
            byte[] command = BuildAdvancedCommandDates(zone);
            for (int j = 0; j < colorList.Count; j++)
            {
                // A slice of 231 bytes fills offsets 5–235. A slice longer than 720 bytes would
                // run past the 725-byte buffer.
                command[j + COLOR_R] = colorList[j];
            }
            // The zone must already have a slot, which the pre-fill in SetAdvancedLEDColor
            // ensures.
            advancedCommandList[zone] = command;
        }

        /// <summary>
        /// Returns a zero-filled 725-byte buffer with header 83, 37, jtype and the area number at
        /// offsets 0–3, and also stores it in advancedCommands.
        /// </summary>
        private byte[] BuildAdvancedCommandDates(byte area)
        {
            this.advancedCommands = Enumerable.Repeat<byte>(0, advancedCommandLen).ToArray<byte>();
            this.advancedCommands[0] = advancedHeader;
            this.advancedCommands[1] = 37;
            this.advancedCommands[2] = jtype;
            this.advancedCommands[3] = area;
            return this.advancedCommands;
        }

        /// <summary>
        /// Size of one strip block in the mode command. It is set by the field initializer before
        /// any method runs, even though it is declared last.
        /// </summary>
        private int stripShift = 12;
    }
}
