/*
 * Builds the 168-byte lighting command frame for a version-4.0 monitor controller and reports
 * fixed device metadata: 12 LEDs, left-to-right order, red static defaults and the MPG monitor
 * type. Callers set the public fields (Speed, Brightness, CORSAIR_Opt1 and the two per-LED color
 * lists) first, then call GetLEDCommands, which packs the current state into a fresh array. The
 * frame has a 23-byte settings block for the upper and lower sections, then 24 RGB triples for
 * each section and a final flash flag. GetColorNumberByte is separate: it maps an LED number to
 * three attribute values through an enum.
 */
using MysticLightLibrary.Interface;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace MysticLightLibrary.Command
{
    /// <summary>
    /// Frame offsets: 0 header; 1 to 11 the upper-section settings; 12 to 22 the lower-section
    /// settings; 23 to 94 the upper per-LED colors; 95 to 166 the lower per-LED colors; 167 the
    /// flash flag.
    /// </summary>
    class CommandProtocolVer40 : NuvotonCmdBase
    {

        #region 在此定義自己的屬性

        /// <summary>
        /// Equals the frame length that BuildCommandDates produces: 12 + 11 settings bytes + 72 +
        /// 72 color bytes + 1 flag = 168. Keep the two in step if the layout changes.
        /// </summary>
        const int commandlen = 168;
        //Header Command
       const byte Header = 0x72;


        //公共
        const byte CORSAIR_Opt2 = 0x00;
        /// <summary>
        /// Public and unvalidated. The same value goes to both sections, at offsets 10 and 21, so
        /// the two sections can't carry different values.
        /// </summary>
        public byte CORSAIR_Opt1 = 0;
        #endregion

        #region 實作抽象
        /// <summary>
        /// Fixed at 12 whatever the instance state. The frame itself always carries 24 color slots
        /// per section.
        /// </summary>
        public override int LEDCount
        {
            get { return 12; }
        }
        public override LEDDirection Direction
        {
            get { return LEDDirection.LeftToRight; }
        }
        public override Color DefaultColor
        {
            get
            {
                return Colors.Red;
            }
        }
        public override LightingMode DefaultLightingMode
        {
            get { return LightingMode.Static; }
        }

        /// <summary>
        /// Constant, like GetVersion below. Neither reads any instance state.
        /// </summary>
        public override MonitorType GetMonitorType()
        {
            return MonitorType.MPG;
        }

        public override NuvotonVer GetVersion()
        {
            return NuvotonVer.V40;
        }

        /// <summary>
        /// A new array is built on every call, so field changes made after the call don't reach
        /// bytes already returned. Set all fields before calling.
        /// </summary>
        public override byte[] GetLEDCommands()
        {

            return BuildCommandDates();
        }


        /// <summary>
        /// The int is cast straight to the enum with no range check; C# allows a cast of any int
        /// value. The three values come back in R, G, B order, read from the attribute that
        /// CommandAttribute.ExtractAttribute returns.
        /// </summary>
        public override List<int> GetColorNumberByte(int lednumber)
        {
            var Rstr = CommandAttribute.ExtractAttribute((ModeB_TOP_DOWN_LEDNumberByte)lednumber);

            return new List<int>() { (int)Rstr.Color_R_AttributeValue, (int)Rstr.Color_G_AttributeValue, (int)Rstr.Color_B_AttributeValue };
        }
        #endregion

        #region 在此實作自己的方法
        /// <summary>
        /// The array is filled positionally, so an inserted or removed element shifts every later
        /// offset. The mode byte is hard-coded to 1 at offsets 1 and 12; Speed and Brightness are
        /// shared and appear twice each. Any color list with fewer than 24 entries throws
        /// ArgumentOutOfRangeException here. Any of the Color1 or Color2 arrays shorter than 3
        /// throws IndexOutOfRangeException.
        /// </summary>
        private byte[] BuildCommandDates()
        {
            return new byte[]
            {
               Header, //Header
               1,//階段燈的LED模式 參考LEDmode的HEX數值
               TOP_UP_Color1[0],TOP_UP_Color1[1],TOP_UP_Color1[2],  //階段燈的第一組顏色 (R)(G)(B)
               Speed, //階段燈的速度 數值(01~08燈光變換速度)
               Brightness, //階段燈的色彩亮度 從(0~100)
               TOP_UP_Color2[0],TOP_UP_Color2[1],TOP_UP_Color2[2],   //階段燈的第二組顏色 (R)(G)(B)
               CORSAIR_Opt1, //如果是使用CORSAIR Mode 單燈(8個程式(沒有亮度之分),2個參數(0、1)) 連動(2個就是有亮度之分) (單燈程式有紅黃綠 連動只有1種不能調整)
               CORSAIR_Opt2, //Dummy
               1  //底部LED的LED模式 參考LEDmode的HEX數值
               ,TOP_DOWN_Color1[0],TOP_DOWN_Color1[1],TOP_DOWN_Color1[2],   //LED底部的第一組顏色 (R)(G)(B)
               Speed, //LED底部的速度 數值(01~08燈光變換速度)
               Brightness, //LED底部的色彩亮度 從(0~100)
               TOP_DOWN_Color2[0],TOP_DOWN_Color2[1],TOP_DOWN_Color2[2],   //LED底部的第二組顏色 (R)(G)(B)
               CORSAIR_Opt1, //如果是使用CORSAIR Mode 單燈(8個程式(沒有亮度之分),2個參數(0、1)) 連動(2個就是有亮度之分) (單燈程式有紅黃綠 連動只有1種不能調整)
               CORSAIR_Opt2  //Dummy
               ,
               TOP_UP_ColorList[0].R,TOP_UP_ColorList[0].G,TOP_UP_ColorList[0].B,   //LED的模式為自定義的話，這是燈條上第一顆LED的顏色(R)(G)(B)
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
               TOP_UP_ColorList[23].R,TOP_UP_ColorList[23].G,TOP_UP_ColorList[23].B
               ,
               TOP_DOWN_ColorList[0].R,TOP_DOWN_ColorList[0].G,TOP_DOWN_ColorList[0].B,   //LED的模式為自定義的話，這是LED底部第一顆LED的顏色(R)(G)(B)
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
               (byte)DefaultStoreToFlash //燈光效果值（是否写入flash ）0~1
            };
        }

        /// <summary>
        /// Private RGB triple that starts black and is written at offsets 2 to 4. It is indexed 0
        /// to 2 in R, G, B order, as are the three arrays below.
        /// </summary>
        byte[] TOP_UP_Color1 = new byte[]
            {
                0,0,0
            };
        /// <summary>
        /// Written at offsets 7 to 9.
        /// </summary>
        byte[] TOP_UP_Color2 = new byte[]
            {
                0,0,0
            };

        /// <summary>
        /// Written at offsets 13 to 15.
        /// </summary>
        byte[] TOP_DOWN_Color1 = new byte[]
            {
                0,0,0
            };
        /// <summary>
        /// Written at offsets 18 to 20.
        /// </summary>
        byte[] TOP_DOWN_Color2 = new byte[]
            {
                0,0,0
            };

        /// <summary>
        /// Copied unchanged to offsets 5 and 16, with no clamping here. A value outside the range
        /// in the comment is sent as it is.
        /// </summary>
        public byte Speed = 0x01; //階段燈的速度 數值(01~08燈光變換速度)
        /// <summary>
        /// Copied unchanged to offsets 6 and 17. It is not checked against the 0 to 100 range, so
        /// for example 150 is sent as 150.
        /// </summary>
        public byte Brightness = 100;//階段燈的色彩亮度 從(0~100)

        /// <summary>
        /// A struct, so the List indexer returns a copy. An assignment such as
        /// TOP_UP_ColorList[0].R = 5 does not compile; replace the whole element instead, e.g.
        /// TOP_UP_ColorList[0] = new LEDColor { R = 5 }.
        /// </summary>
        public struct LEDColor
        {
            public Byte R { get; set; }

            public Byte G { get; set; }

            public Byte B { get; set; }
        }

        /// <summary>
        /// Starts with 48 red entries, but only indices 0 to 23 are read, into offsets 23 to 94
        /// (LED i at 23 + 3i). Entries from 24 on never reach the frame. Being public, the list can
        /// be replaced or shortened; below 24 entries, the frame build fails.
        /// </summary>
        public List<LEDColor> TOP_UP_ColorList = new List<LEDColor>()
        {
            //上段燈發光逐顆模式變數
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
        /// Same shape and rules as TOP_UP_ColorList, but packed at offsets 95 to 166 (LED i at 95 +
        /// 3i). Here too only the first 24 of the 48 default entries are sent.
        /// </summary>
        public List<LEDColor> TOP_DOWN_ColorList = new List<LEDColor>()
        {
            //下段燈發光逐顆模式變數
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
        #endregion
    }
}
