using MysticLightLibrary.Interface;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace MysticLightLibrary.Command
{
    /// <summary>
    /// Command implementation for the Nuvoton V36 version.
    /// </summary>
    class CommandProtocolVer36 : NuvotonCmdBase
    {
        /// <summary>
        /// Length for the command bytes.
        /// </summary>
        const int commandlen = 168;
        /// <summary>
        /// Starting byte of the command.
        /// </summary>
        const byte Header = 0x72;

        /// <summary>
        /// Custom Byte 0, applicable only to Corsair data parsing, use '1' for adding effect to add new lights when a device is added and '0' otherwise
        /// </summary>
        public byte CORSAIR_Opt1 = 0x00;
        /// <summary>
        /// Constant Byte 1, applicable only to Corsair data parsing, use '0' for proper corsair led configuration
        /// </summary>
        const byte CORSAIR_Opt2 = 0x00;

        /// <summary>
        /// Led count of this implementation.
        /// </summary>
        public override int LEDCount { get { return 9; } }
        /// <summary>
        /// Direction of this RGB Led Implementation.
        /// </summary>
        public override LEDDirection Direction { get { return LEDDirection.LeftToRight; } }

        /// <summary>
        /// Default color for RGB Led Implementation - Red.
        /// </summary>
        public override Color DefaultColor { get { return Colors.Red; } }

        /// <summary>
        /// Default Lighting Effect.
        /// </summary>
        public override LightingMode DefaultLightingMode => LightingMode.Static;

		/// <summary>
		/// TOP_UP LED is Dynamic Type - Color1.
		/// </summary>
		private byte[] TOP_UP_Color1 = new byte[3];
		/// <summary>
		/// TOP_UP LED is Dynamic Type - Color2.
		/// </summary>
		private byte[] TOP_UP_Color2 = new byte[3];
		/// <summary>
		/// TOP_DOWN LED is Dynamic Type - Color1.
		/// </summary>
		private byte[] TOP_DOWN_Color1 = new byte[3];
		/// <summary>
		/// TOP_DOWN LED is Dynamic Type - Color2.
		/// </summary>
		private byte[] TOP_DOWN_Color2 = new byte[3];

        /// <summary>
        /// LED Speed Adj.
        /// </summary>
        public byte Speed = 1;

        /// <summary>
        /// LED Brightness Adj.
        /// </summary>
        public byte Brightness = 100;

		public struct LEDColor
		{
            public byte R { get; set; }
            public byte G { get; set; }
            public byte B { get; set; }
        };
		public List<LEDColor> TOP_UP_ColorList = new List<LEDColor>() {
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

		public List<LEDColor> TOP_DOWN_ColorList = new List<LEDColor>() {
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
		/// Get monitor type 
		/// </summary>
		/// <returns>MonitorType</returns>
		public override MonitorType GetMonitorType()
        {
            return MonitorType.MPG;
        }

        /// <summary>
        /// Get version.
        /// </summary>
        /// <returns></returns>
        public override NuvotonVer GetVersion()
        {
            return NuvotonVer.V36;
        }

        /// <summary>
        /// Get Command.
        /// </summary>
        /// <returns></returns>
        public override byte[] GetLEDCommands()
        {
            return BuildCommandDates();
        }

        /// <summary>
        /// Get the number of R, G, and B bytes in the command.
        /// </summary>
        /// <param name="lednumber"></param>
        /// <returns></returns>
        public override List<int> GetColorNumberByte(int lednumber)
        {
            //Create a CommandAttribute to use Attribute to get the required data.
            CommandAttribute commandAttribute = CommandAttribute.ExtractAttribute((ModeB_TOP_DOWN_LEDNumberByte)lednumber);

            return new List<int>() { commandAttribute.Color_R_AttributeValue, commandAttribute.Color_G_AttributeValue, commandAttribute.Color_B_AttributeValue };
        }

        /// <summary>
        /// build Command.
        /// </summary>
        /// <returns></returns>

        private byte[] BuildCommandDates()
        {
            return new byte[]
            {
                //Byte 0 = Header
                Header,
                //Byte 1
                0x01,
                //Byte 2-4 = TOP_UP Color1
                TOP_UP_Color1[0],TOP_UP_Color1[1],TOP_UP_Color1[2],
                //Byte 5
                Speed,
                //Byte 6
                Brightness,
                //Byte 7-9 = TOP_UP Color2
                TOP_UP_Color2[0],TOP_UP_Color2[1],TOP_UP_Color2[2],
                //Byte 10
                CORSAIR_Opt1,
                //Byte 11
                CORSAIR_Opt2,

                //Byte 12
                0x01,
                //Byte 13-15 = TOP_DOWN Color1
                TOP_DOWN_Color1[0],TOP_DOWN_Color1[1],TOP_DOWN_Color1[2],
                //Byte 16
                Speed,
                //Byte 17
                Brightness,
                //Byte 18-20 = TOP_DOWN Color2
                TOP_DOWN_Color2[0],TOP_DOWN_Color2[1],TOP_DOWN_Color2[2],
                //Byte 21
                CORSAIR_Opt1,
                //Byte 22
                CORSAIR_Opt2,
				//-------------------------------------------

				//Byte 23 TOP_UP_LED_1
				TOP_UP_ColorList[0].R, TOP_UP_ColorList[0].G, TOP_UP_ColorList[0].B,
				//Byte 26
				TOP_UP_ColorList[1].R, TOP_UP_ColorList[1].G, TOP_UP_ColorList[1].B,
				//Byte 29
				TOP_UP_ColorList[2].R, TOP_UP_ColorList[2].G, TOP_UP_ColorList[2].B,
				//Byte 32
				TOP_UP_ColorList[3].R, TOP_UP_ColorList[3].G, TOP_UP_ColorList[3].B,
				//Byte 35
				TOP_UP_ColorList[4].R, TOP_UP_ColorList[4].G, TOP_UP_ColorList[4].B,
				//Byte 38
				TOP_UP_ColorList[5].R, TOP_UP_ColorList[5].G, TOP_UP_ColorList[5].B,
				//Byte 41
				TOP_UP_ColorList[6].R, TOP_UP_ColorList[6].G, TOP_UP_ColorList[6].B,
				//Byte 44
				TOP_UP_ColorList[7].R, TOP_UP_ColorList[7].G, TOP_UP_ColorList[7].B,
				//Byte 47
				TOP_UP_ColorList[8].R, TOP_UP_ColorList[8].G, TOP_UP_ColorList[8].B,
				//Byte 50
				TOP_UP_ColorList[9].R, TOP_UP_ColorList[9].G, TOP_UP_ColorList[9].B,
				//Byte 53
				TOP_UP_ColorList[10].R, TOP_UP_ColorList[10].G, TOP_UP_ColorList[10].B,
				//Byte 56
				TOP_UP_ColorList[11].R, TOP_UP_ColorList[11].G, TOP_UP_ColorList[11].B,
				//Byte 59
				TOP_UP_ColorList[12].R, TOP_UP_ColorList[12].G, TOP_UP_ColorList[12].B,
				//Byte 62
				TOP_UP_ColorList[13].R, TOP_UP_ColorList[13].G, TOP_UP_ColorList[13].B,
				//Byte 65
				TOP_UP_ColorList[14].R, TOP_UP_ColorList[14].G, TOP_UP_ColorList[14].B,
				//Byte 68
				TOP_UP_ColorList[15].R, TOP_UP_ColorList[15].G, TOP_UP_ColorList[15].B,
				//Byte 71
				TOP_UP_ColorList[16].R, TOP_UP_ColorList[16].G, TOP_UP_ColorList[16].B,
				//Byte 74
				TOP_UP_ColorList[17].R, TOP_UP_ColorList[17].G, TOP_UP_ColorList[17].B,
				//Byte 77
				TOP_UP_ColorList[18].R, TOP_UP_ColorList[18].G, TOP_UP_ColorList[18].B,
				//Byte 80
				TOP_UP_ColorList[19].R, TOP_UP_ColorList[19].G, TOP_UP_ColorList[19].B,
				//Byte 83
				TOP_UP_ColorList[20].R, TOP_UP_ColorList[20].G, TOP_UP_ColorList[20].B,
				//Byte 86
				TOP_UP_ColorList[21].R, TOP_UP_ColorList[21].G, TOP_UP_ColorList[21].B,
				//Byte 89
				TOP_UP_ColorList[22].R, TOP_UP_ColorList[22].G, TOP_UP_ColorList[22].B,
				//Byte 92
				TOP_UP_ColorList[23].R, TOP_UP_ColorList[23].G, TOP_UP_ColorList[23].B,
				//-------------------------------------------------
				//Byte 95 TOP_DOWN_LED_1
				TOP_DOWN_ColorList[0].R, TOP_DOWN_ColorList[0].G, TOP_DOWN_ColorList[0].B,
				//Byte 98
				TOP_DOWN_ColorList[1].R, TOP_DOWN_ColorList[1].G, TOP_DOWN_ColorList[1].B,
				//Byte 101
				TOP_DOWN_ColorList[2].R, TOP_DOWN_ColorList[2].G, TOP_DOWN_ColorList[2].B,
				//Byte 104
				TOP_DOWN_ColorList[3].R, TOP_DOWN_ColorList[3].G, TOP_DOWN_ColorList[3].B,
				//Byte 107
				TOP_DOWN_ColorList[4].R, TOP_DOWN_ColorList[4].G, TOP_DOWN_ColorList[4].B,
				//Byte 110
				TOP_DOWN_ColorList[5].R, TOP_DOWN_ColorList[5].G, TOP_DOWN_ColorList[5].B,
				//Byte 113
				TOP_DOWN_ColorList[6].R, TOP_DOWN_ColorList[6].G, TOP_DOWN_ColorList[6].B,
				//Byte 116
				TOP_DOWN_ColorList[7].R, TOP_DOWN_ColorList[7].G, TOP_DOWN_ColorList[7].B,
				//Byte 119
				TOP_DOWN_ColorList[8].R, TOP_DOWN_ColorList[8].G, TOP_DOWN_ColorList[8].B,
				//Byte 122
				TOP_DOWN_ColorList[9].R, TOP_DOWN_ColorList[9].G, TOP_DOWN_ColorList[9].B,
				//Byte 125
				TOP_DOWN_ColorList[10].R, TOP_DOWN_ColorList[10].G, TOP_DOWN_ColorList[10].B,
				//Byte 128
				TOP_DOWN_ColorList[11].R, TOP_DOWN_ColorList[11].G, TOP_DOWN_ColorList[11].B,
				//Byte 131
				TOP_DOWN_ColorList[12].R, TOP_DOWN_ColorList[12].G, TOP_DOWN_ColorList[12].B,
				//Byte 134
				TOP_DOWN_ColorList[13].R, TOP_DOWN_ColorList[13].G, TOP_DOWN_ColorList[13].B,
				//Byte 137
				TOP_DOWN_ColorList[14].R, TOP_DOWN_ColorList[14].G, TOP_DOWN_ColorList[14].B,
				//Byte 140
				TOP_DOWN_ColorList[15].R, TOP_DOWN_ColorList[15].G, TOP_DOWN_ColorList[15].B,
				//Byte 143
				TOP_DOWN_ColorList[16].R, TOP_DOWN_ColorList[16].G, TOP_DOWN_ColorList[16].B,
				//Byte 146
				TOP_DOWN_ColorList[17].R, TOP_DOWN_ColorList[17].G, TOP_DOWN_ColorList[17].B,
				//Byte 149
				TOP_DOWN_ColorList[18].R, TOP_DOWN_ColorList[18].G, TOP_DOWN_ColorList[18].B,
				//Byte 152
				TOP_DOWN_ColorList[19].R, TOP_DOWN_ColorList[19].G, TOP_DOWN_ColorList[19].B,
				//Byte 155
				TOP_DOWN_ColorList[20].R, TOP_DOWN_ColorList[20].G, TOP_DOWN_ColorList[20].B,
				//Byte 158
				TOP_DOWN_ColorList[21].R, TOP_DOWN_ColorList[21].G, TOP_DOWN_ColorList[21].B,
				//Byte 161
				TOP_DOWN_ColorList[22].R, TOP_DOWN_ColorList[22].G, TOP_DOWN_ColorList[22].B,
				//Byte 164
				TOP_DOWN_ColorList[23].R, TOP_DOWN_ColorList[23].G, TOP_DOWN_ColorList[23].B,
				//-------------------------------------------------

				//Byte 167
				(byte)DefaultStoreToFlash,
            };
        }
    }
}
