/*
 * Builds the byte commands for a 20-LED setup with one zone. SetCommandSetting creates the
 * 123-byte mode command on first use, writes the mode into byte 1 with Static sent as Advanced,
 * and writes 0x01 into byte 121. GetLEDCommands returns that same array. SetAdvancedLEDColor takes
 * the first 60 color bytes of the caller's list and stores them in a single 725-byte buffer held
 * at index 0 of advancedCommandList, which GetAdvanceLEDCommandList returns. SetMarqueeModeSetting
 * patches, or undoes the patch on, two bytes of a caller-supplied command array. The mode command
 * is built once and edited in place, while the zone buffer is rebuilt on every color update.
 */
using MysticLightLibrary.Interface;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace MysticLightLibrary.Command
{
    /// <summary>
    /// The getters and properties return constants: 20 LEDs, rear location, Advanced format, MAG,
    /// V48 and one area. State lives in the arrays, the zone list and the public byte fields.
    /// </summary>
    internal class CommandProtocolVer48 : NuvotonCmdBase
    {
        public override int LEDCount => 20;

        public override LEDDirection Direction => LEDDirection.LeftToRight;

        public override Color DefaultColor => Colors.Red;

        public override LightingMode DefaultLightingMode => LightingMode.Static;

        /// <summary>
        /// The 123-byte mode command. It is null until SetCommandSetting or GetLEDCommands first
        /// builds it, and after that both methods share this array.
        /// </summary>
        private byte[] command;

        /// <summary>
        /// Overwritten by every call to either BuildAdvancedCommandDates overload. After a color
        /// update it is the same array as advancedCommandList[0].
        /// </summary>
        private byte[] advancedCommands;

        /// <summary>
        /// Copied into bytes 10, 22, 34 and every twelfth byte up to 118 when the mode command is
        /// built. SetMarqueeModeSetting can later overwrite byte 10 in an array passed to it.
        /// </summary>
        public byte CORSAIR_Opt1;
        private const int commandlen = 123;
        private const int advancedCommandLen = 725;
        private const byte Header = 0x82;
        private const byte advancedHeader = 0x53;
        private const int COLOR_R = 5;
        /// <summary>
        /// With one strip, the mode and marquee loops each run once, touching only the first
        /// 12-byte group.
        /// </summary>
        private const int stripCount = 1;
        private const byte jtype = 0x03;
        private const byte CORSAIR_Opt2 = 0;

        /// <summary>
        /// Each strip color starts as three zero bytes. Color 1 of strip N lands at bytes 2 + 12(N
        /// − 1) onward and color 2 at bytes 7 + 12(N − 1) onward; for strip 1 that is 2–4 and 7–9.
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

        /// <summary>
        /// 速度
        /// </summary>
        public byte Speed = 0x01;

        /// <summary>
        /// 亮度
        /// </summary>
        public byte Brightness = 0x64;

        /// <summary>
        /// A single zone covers bytes 0–59 of the color list, which is 60 = 3 × 20 bytes. Its key 0
        /// is also its index in advancedCommandList.
        /// </summary>
        private Dictionary<byte, (int, int)> ledindextoAreaMapping = new Dictionary<byte, (int, int)> {
                { 0 , (0, 60) }
        };

        /// <summary>
        /// Holds one buffer once SetAdvancedLEDColor has run, and is empty before that.
        /// </summary>
        private List<byte[]> advancedCommandList = new List<byte[]>();

        // 步進量，一條燈條會需要12個byte用來控制
        private int stripShift = 12;

        public override LedLocation GetLedLocation()
        {
            return LedLocation.Rear;
        }

        public override CommandFormat GetCommandFormat()
        {
            return CommandFormat.Advanced;
        }

        public override MonitorType GetMonitorType()
        {
            return MonitorType.MAG;
        }

        /// <summary>
        /// These constants describe the hardware to callers. The methods below act on the arrays
        /// and do not read them.
        /// </summary>
        public override NuvotonVer GetVersion()
        {
            return NuvotonVer.V48;
        }

        /// <summary>
        /// 取得命令陣列
        /// </summary>
        /// <returns></returns>
        public override byte[] GetLEDCommands()
        {
            // BuildCommandDates assigns the command field itself, so its return value is not
            // needed here.
            if (command == null)
            {
                BuildCommandDates();
            }

            return command;
        }

        /// <summary>
        /// 取得 RGB 顏色碼，依序為 R、G、B
        /// </summary>
        /// <param name="lednumber"></param>
        /// <returns></returns>
        public override List<int> GetColorNumberByte(int lednumber)
        {
            // The int is cast to the enum without a range check. If the number names no member,
            // ExtractAttribute returns null and reading the offsets below throws
            // NullReferenceException; the same happens for a member with no CommandAttribute.
            var colorByte = CommandAttribute.ExtractAttribute((ModeB_TOP_DOWN_LEDNumberByte)lednumber);
            return new List<int>() { colorByte.Color_R_AttributeValue, colorByte.Color_G_AttributeValue, colorByte.Color_B_AttributeValue };
        }

        public override byte[] GetAdvancedColorCommands()
        {
            // Returns the buffer built most recently, which after a color update is the single
            // zone buffer, and null if nothing has been built yet.
            return advancedCommands;
        }

        public override void SetCommandSetting(LightingMode mode)
        {
            if (command == null)
            {
                // Built only once. Later changes to Speed, Brightness, CORSAIR_Opt1 or the strip
                // colors do not reach the array.
                command = BuildCommandDates();
            }

            // A Static request is stored as the Advanced value. Other modes are stored as their
            // enum value cast to a byte.
            if (mode == LightingMode.Static)
            {
                mode = LightingMode.Advanced;
            }

            // stripCount is 1, so only i = 0 runs, and 12 × 0 + 1 writes the mode into byte 1
            // alone.
            for (var i = 0; i < stripCount; i++)
            {
                command[(stripShift * i) + 1] = (byte)mode;
            }

            // Length − 2 is byte 121, the slot filled from DefaultStoreToFlash at build time.
            // Every call overwrites it with 0x01.
            command[command.Length - 2] = 0x01;
        }

        public override void SetAdvancedLEDColor(List<byte> colorList)
        {
            // The placeholder exists only so that index 0 is present, because
            // SetAdvancedLEDColorWithArea assigns by index and a List indexer cannot append. The
            // loop below replaces it straight away.
            if (advancedCommandList.Count == 0)
            {
                // Runs once, with i = 0 passed on as the area byte.
                for (byte i = 0; i < ledindextoAreaMapping.Count; i++)
                {
                    var _advancedCommands = BuildAdvancedCommandDates(i);
                    advancedCommandList.Add(_advancedCommands);
                }
            }

            // The zone is rebuilt from scratch on every call, whether or not its colors changed.
            foreach (var item in ledindextoAreaMapping)
            {
                // GetRange(0, 60) throws ArgumentException when colorList holds fewer than 60
                // bytes. Any bytes after the sixtieth are ignored.
                var subcolor = colorList.GetRange(item.Value.Item1, item.Value.Item2);
                // Key 0 is both the area byte and the index of the list slot that gets replaced.
                SetAdvancedLEDColorWithArea(item.Key, subcolor);
            }
        }

        public override int GetLEDArea()
        {
            // Matches the single entry of ledindextoAreaMapping and the one buffer in
            // advancedCommandList.
            return 1;
        }

        public override List<byte[]> GetAdvanceLEDCommandList()
        {
            // Returns the live list, so a caller holding it sees the buffer replaced by later
            // color updates.
            return advancedCommandList;
        }

        public override void SetMarqueeModeSetting(LightingMode mode, byte[] ledCommand)
        {
            // ledCommand is patched in place and need not be the command field. A null array is
            // ignored, and one shorter than 11 bytes throws, because index 10 is written.
            if (ledCommand != null)
            {
                // Only Marquee sets the pattern. Every other mode takes the else branch and clears
                // the same two bytes.
                if (mode == LightingMode.Marquee)
                {
                    for (var i = 0; i < stripCount; i++)
                    {
                        // Byte 2, the first byte of strip 1's first color, becomes 0xFF.
                        ledCommand[(stripShift * i) + 2] = 0xFF;
                        // Byte 10, the first group's CORSAIR_Opt1 slot, becomes 0x80.
                        ledCommand[(stripShift * i) + 10] = 0x80;
                    }
                }
                else
                {
                    // Zeroes bytes 2 and 10, which also wipes any color or CORSAIR_Opt1 value the
                    // array held there.
                    for (var i = 0; i < stripCount; i++)
                    {
                        ledCommand[(stripShift * i) + 2] = 0x00;
                        ledCommand[(stripShift * i) + 10] = 0x00;
                    }
                }
            }
        }

        /// <summary>
        /// 產生一般指令陣列。
        /// </summary>
        /// <returns></returns>
        private byte[] BuildCommandDates()
        {
            // 使用App預設的logo與ARGB_STRIP 2顏色與請求的ARGB_STRIP 1的顏色來設定
            command = new byte[123] {Header,  // 0
                                        0x00,   // 1  Command mode 使用 byteMode 值
                                        ARGB_STRIP1_Color1[0],  // 2
                                        ARGB_STRIP1_Color1[1],  // 3
                                        ARGB_STRIP1_Color1[2],  // 4
                                        Speed, // 速度
                                        Brightness , // 亮度
                                        ARGB_STRIP1_Color2[0],  // 7
                                        ARGB_STRIP1_Color2[1],  // 8
                                        ARGB_STRIP1_Color2[2],  // 9
                                        CORSAIR_Opt1,           // 10
                                        0x00,                   // 11
                                        0x00,                   // 12
                                        0x00,                   // 13
                                        ARGB_STRIP2_Color1[0],  // 14
                                        ARGB_STRIP2_Color1[1],  // 15
                                        ARGB_STRIP2_Color1[2],  // 16
                                        0x00,                   // 17
                                        0x00,                   // 18
                                        ARGB_STRIP2_Color2[0],  // 19
                                        ARGB_STRIP2_Color2[1],  // 20
                                        ARGB_STRIP2_Color2[2],  // 21
                                        CORSAIR_Opt1,           // 22
                                        0x00,                   // 23
                                        0x00,                   // 24
                                        0x00,                   // 25
                                        ARGB_STRIP3_Color1[0],  // 26
                                        ARGB_STRIP3_Color1[1],  // 27
                                        ARGB_STRIP3_Color1[2],  // 28
                                        0x00,                   // 29
                                        0x00,                   // 30
                                        ARGB_STRIP3_Color2[0],  // 31
                                        ARGB_STRIP3_Color2[1],  // 32
                                        ARGB_STRIP3_Color2[2],  // 33
                                        CORSAIR_Opt1,           // 34
                                        0x00,                   // 35
                                        0x00,                   // 36
                                        0x00,                   // 37
                                        ARGB_STRIP4_Color1[0],  // 38
                                        ARGB_STRIP4_Color1[1],  // 39
                                        ARGB_STRIP4_Color1[2],  // 40
                                        0x00,                   // 41
                                        0x00,                   // 42
                                        ARGB_STRIP4_Color2[0],  // 43
                                        ARGB_STRIP4_Color2[1],  // 44
                                        ARGB_STRIP4_Color2[2],  // 45
                                        CORSAIR_Opt1,           // 46
                                        0x00,                   // 47
                                        0x00,                   // 48
                                        0x00,                   // 49
                                        ARGB_STRIP5_Color1[0],  // 50
                                        ARGB_STRIP5_Color1[1],  // 51
                                        ARGB_STRIP5_Color1[2],  // 52
                                        0x00,                   // 53
                                        0x00,                   // 54
                                        ARGB_STRIP5_Color2[0],  // 55
                                        ARGB_STRIP5_Color2[1],  // 56
                                        ARGB_STRIP5_Color2[2],  // 57
                                        CORSAIR_Opt1,           // 58
                                        0x00,                   // 59
                                        0x00,                   // 60
                                        0x00,                   // 61
                                        ARGB_STRIP6_Color1[0],  // 62
                                        ARGB_STRIP6_Color1[1],  // 63
                                        ARGB_STRIP6_Color1[2],  // 64
                                        0x00,                   // 65
                                        0x00,                   // 66
                                        ARGB_STRIP6_Color2[0],  // 67
                                        ARGB_STRIP6_Color2[1],  // 68
                                        ARGB_STRIP6_Color2[2],  // 69
                                        CORSAIR_Opt1,           // 70
                                        0x00,                   // 71
                                        0x00,                   // 72
                                        0x00,                   // 73
                                        ARGB_STRIP7_Color1[0],  // 74
                                        ARGB_STRIP7_Color1[1],  // 75
                                        ARGB_STRIP7_Color1[2],  // 76
                                        0x00,                   // 77
                                        0x00,                   // 78
                                        ARGB_STRIP7_Color2[0],  // 79
                                        ARGB_STRIP7_Color2[1],  // 80
                                        ARGB_STRIP7_Color2[2],  // 81
                                        CORSAIR_Opt1,           // 82
                                        0x00,                   // 83
                                        0x00,                   // 84
                                        0x00,                   // 85
                                        ARGB_STRIP8_Color1[0],  // 86
                                        ARGB_STRIP8_Color1[1],  // 87
                                        ARGB_STRIP8_Color1[2],  // 88
                                        0x00,                   // 89
                                        0x00,                   // 90
                                        ARGB_STRIP8_Color2[0],  // 91
                                        ARGB_STRIP8_Color2[1],  // 92
                                        ARGB_STRIP8_Color2[2],  // 93
                                        CORSAIR_Opt1,           // 94
                                        0x00,                   // 95
                                        0x00,                   // 96
                                        0x00,                   // 97
                                        ARGB_STRIP9_Color1[0],  // 98
                                        ARGB_STRIP9_Color1[1],  // 99
                                        ARGB_STRIP9_Color1[2],  // 100
                                        0x00,                   // 101
                                        0x00,                   // 102
                                        ARGB_STRIP9_Color2[0],  // 103
                                        ARGB_STRIP9_Color2[1],  // 104
                                        ARGB_STRIP9_Color2[2],  // 105
                                        CORSAIR_Opt1,           // 106
                                        0x00,                   // 107
                                        0x00,                   // 108
                                        0x00,                   // 109
                                        ARGB_STRIP10_Color1[0],  // 110
                                        ARGB_STRIP10_Color1[1],  // 111
                                        ARGB_STRIP10_Color1[2],  // 112
                                        0x00,                   // 113
                                        0x00,                   // 114
                                        ARGB_STRIP10_Color2[0],  // 115
                                        ARGB_STRIP10_Color2[1],  // 116
                                        ARGB_STRIP10_Color2[2],  // 117
                                        CORSAIR_Opt1,           // 118
                                        0x00, // 119
                                        0x00, // 120
                                        (byte)DefaultStoreToFlash, // 121
                                        0x00, // 122
                                        };
            // The array is already stored in the command field, so callers may use either this
            // return value or the field.
            return command;
        }

        private byte[] BuildAdvancedCommandDates()
        {
            // Same header as the area overload, with byte 3 fixed at 0. It also replaces the
            // advancedCommands field.
            advancedCommands = Enumerable.Repeat((byte)0x00, advancedCommandLen).ToArray();
            advancedCommands[0] = advancedHeader;
            advancedCommands[1] = 0x25;
            advancedCommands[2] = jtype;
            advancedCommands[3] = 0x00;
            return advancedCommands;
        }

        private void SetAdvancedLEDColorWithArea(byte zone, List<byte> colorList)
        {
            // Starts from a fresh zero-filled buffer, so no bytes from an earlier update carry
            // over.
            var _advancedCommands = BuildAdvancedCommandDates(zone);
            // The 60-byte slice is copied into bytes 5–64. The rest of the 725 bytes stay zero.
            for (var i = 0; i < colorList.Count; i++)
            {
                _advancedCommands[i + 5] = colorList[i];
            }
            // Replaces slot 0 with the new array. Anyone holding the list sees the new buffer,
            // while an array fetched earlier keeps its old bytes.
            advancedCommandList[zone] = _advancedCommands;
        }


        private byte[] BuildAdvancedCommandDates(byte area)
        {
            // Each call creates a zero-filled 725-byte array and also stores it in
            // advancedCommands, so GetAdvancedColorCommands returns the newest buffer.
            advancedCommands = Enumerable.Repeat((byte)0x00, advancedCommandLen).ToArray();
            advancedCommands[0] = advancedHeader;
            advancedCommands[1] = 0x25;
            advancedCommands[2] = jtype;
            // Byte 3 carries the zone number, which is always 0 here. Byte 4 stays zero, and
            // colors start at byte 5.
            advancedCommands[3] = area;
            return advancedCommands;
        }
    }
}
