/*
 * Turns a firmware version byte into an object that describes that firmware. A version with its
 * own command class gets a new instance of that class. Other versions in the table get a private
 * legacy object that supplies a table LED count and fixed defaults. Any other byte throws. Each
 * call builds a new object, so per-instance fields such as DefaultStoreToFlash are never shared
 * between callers.
 */
using MysticLightLibrary.Interface;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace MysticLightLibrary.Command
{
    /// <summary>
    /// 由韌體版本取得對應的指令類別
    /// </summary>
    public static class NuvotonCmdUtil
    {
        /// <summary>
        /// LED count of the firmware versions whose command class is not part of this library: the
        /// lights that the lighting program's static panel of each version shows (V0 is taken as V1).
        /// </summary>
        private static readonly Dictionary<NuvotonVer, int> LegacyLEDCount = new Dictionary<NuvotonVer, int>
        {
            { NuvotonVer.V0, 9 }, { NuvotonVer.V1, 9 }, { NuvotonVer.V2, 7 }, { NuvotonVer.V3, 9 }, { NuvotonVer.V4, 9 },
            { NuvotonVer.V5, 12 }, { NuvotonVer.V6, 9 }, { NuvotonVer.V7, 8 }, { NuvotonVer.V8, 24 },
            { NuvotonVer.V10, 9 }, { NuvotonVer.V11, 16 }, { NuvotonVer.V12, 9 }, { NuvotonVer.V13, 21 },
            { NuvotonVer.V14, 14 }, { NuvotonVer.V15, 18 }, { NuvotonVer.V17, 8 }, { NuvotonVer.V20, 12 },
            { NuvotonVer.V21, 18 }, { NuvotonVer.V22, 18 }, { NuvotonVer.V24, 12 }, { NuvotonVer.V25, 12 }
        };

        /// <summary>
        /// The byte is cast to NuvotonVer without a check. A version named in the switch takes
        /// priority over the table. A value found in neither place, including a byte with no
        /// NuvotonVer member, ends in ArgumentOutOfRangeException.
        /// </summary>
        public static NuvotonCmdBase GetNuvCommand(byte version)
        {
            switch ((NuvotonVer)version)
            {
                case NuvotonVer.V28: return new CommandProtocolVer28();
                case NuvotonVer.V29: return new CommandProtocolVer29();
                case NuvotonVer.V30: return new CommandProtocolVer30();
                case NuvotonVer.V31: return new CommandProtocolVer31();
                case NuvotonVer.V32: return new CommandProtocolVer32();
                case NuvotonVer.V33: return new CommandProtocolVer33();
                case NuvotonVer.V34: return new CommandProtocolVer34();
                case NuvotonVer.V36: return new CommandProtocolVer36();
                case NuvotonVer.V37: return new CommandProtocolVer37();
                case NuvotonVer.V38: return new CommandProtocolVer38();
                case NuvotonVer.V39: return new CommandProtocolVer39();
                case NuvotonVer.V40: return new CommandProtocolVer40();
                case NuvotonVer.V41: return new CommandProtocolVer41();
                case NuvotonVer.V42: return new CommandProtocolVer42();
                case NuvotonVer.V43: return new CommandProtocolVer43();
                case NuvotonVer.V44: return new CommandProtocolVer44();
                case NuvotonVer.V46: return new CommandProtocolVer46();
                case NuvotonVer.V47: return new CommandProtocolVer47();
                case NuvotonVer.V48: return new CommandProtocolVer48();
                case NuvotonVer.V49: return new CommandProtocolVer49();
            }

            // Reached only for versions the switch lacks. TryGetValue keeps a missing key from
            // raising KeyNotFoundException, so the throw below can report the offending version
            // value.
            int ledCount;
            if (LegacyLEDCount.TryGetValue((NuvotonVer)version, out ledCount))
                return new LegacyCommandProtocol((NuvotonVer)version, ledCount);

            throw new ArgumentOutOfRangeException(nameof(version), version, "Unknown firmware version");
        }

        /// <summary>
        /// A firmware version whose command frame is built by the lighting controller, not by this
        /// library: it gives the LED count and defaults the settings need.
        /// </summary>
        private class LegacyCommandProtocol : NuvotonCmdBase
        {
            /// <summary>
            /// Both fields are set once in the constructor and never change, so LEDCount is always
            /// the table value for this version.
            /// </summary>
            private readonly NuvotonVer version;
            private readonly int ledCount;

            public LegacyCommandProtocol(NuvotonVer version, int ledCount)
            {
                this.version = version;
                this.ledCount = ledCount;
            }

            public override int LEDCount => ledCount;

            public override LEDDirection Direction => LEDDirection.LeftToRight;

            /// <summary>
            /// V2 is the only legacy version whose default colour is green; every other version in
            /// the table defaults to red.
            /// </summary>
            public override Color DefaultColor => version == NuvotonVer.V2 ? Colors.Green : Colors.Red;

            public override LightingMode DefaultLightingMode => LightingMode.Static;

            public override NuvotonVer GetVersion()
            {
                return version;
            }

            /// <summary>
            /// Always throws, so a legacy object can supply counts, defaults and colour offsets but
            /// never command bytes.
            /// </summary>
            public override byte[] GetLEDCommands()
            {
                throw new NotSupportedException("The controller builds the LED command of firmware " + version);
            }

            /// <summary>
            /// Every legacy version uses the TOP_UP offset map. The LED number is cast to that
            /// enum, and the attribute's R, G and B offsets come back in that order. The table's
            /// largest count, 24 for V8, matches the 24 TOP_UP LEDs that the TOP_DOWN map follows.
            /// </summary>
            public override List<int> GetColorNumberByte(int lednumber)
            {
                CommandAttribute attribute = CommandAttribute.ExtractAttribute((ModeB_TOP_UP_LEDNumberByte)lednumber);
                return new List<int>() { attribute.Color_R_AttributeValue, attribute.Color_G_AttributeValue, attribute.Color_B_AttributeValue };
            }
        }
    }
}
