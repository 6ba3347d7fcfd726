/*
 * Maps a reply to a mode number with a single table used for any UARTversion. The byte at offset 8
 * selects game (0x30) or professional (0x31), and the byte at offset 9 selects the entry. Game
 * entries give 0 to 4, and professional entries continue from 5.
 */
using MonitorControlLibrary.Helper.ModelType.Interface;

//范例: $0000AB07080001010048<1B>
namespace MonitorControlLibrary.Helper.ModelType.Model
{
    class MPG323CQR  : IModeTypeConverter
    {
        private const byte GameMode = 0x30;
        private const byte ProfessionMode = 0x31;
        private const int ModeIndex = 8;
        private const int ValueIndex = 9;

        public int ConvertByteToModeValue(byte[] cmdByte , int UARTversion)
        {
            // UartVersion默認 >= 0x56
            if (cmdByte[ModeIndex] == GameMode)
            {
                // 检查游戏模式的值
                switch (cmdByte[ValueIndex])
                {
                    case 0x30:
                        return 0; // Off
                    case 0x31:
                        return 1; // Standart
                    case 0x32:
                        return 2; // FPS
                    case 0x33:
                        return 3; // FPS2
                    case 0x34:
                        return 4; // MOBA
                    default:
                        break;
                }
            }
            else if (cmdByte[ModeIndex] == ProfessionMode)
            {
                // 检查专业模式的值
                switch (cmdByte[ValueIndex])
                {
                    case 0x30:
                        return 0; // sRGB
                    case 0x31:
                        return 5; // DCI-P3
                    case 0x32:
                        return 6; // Rec.709
                    case 0x33:
                        return 7; // BT2020
                    case 0x34:
                        return 8; // REC2020
                    // REC601 at 0x35 is the last entry, so 0x36 and above reach default and return
                    // 0.
                    case 0x35:
                        return 9; // REC601
                    default:
                        break;
                }
            }
            // Any group other than 0x30 or 0x31, or any unmatched value, returns 0, which is the
            // same result as Off and sRGB.
            return 0; // 未知模式或值
        }
    }
}
