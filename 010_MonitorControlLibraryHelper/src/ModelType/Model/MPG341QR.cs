/*
 * Turns a reply into a mode number with one table that applies whatever UARTversion is passed.
 * Offset 8 holds the group byte, 0x30 for game or 0x31 for professional, and offset 9 holds the
 * entry. Professional numbers follow the game range 0 to 4, starting at 5.
 */
using MonitorControlLibrary.Helper.ModelType.Interface;

//范例: $0000AB07080001010048<1B>
namespace MonitorControlLibrary.Helper.ModelType.Model
{
    class MPG341QR  : IModeTypeConverter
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
                    case 0x35:
                        return 9; // REC601
                    // Values above 0x35 are not listed, so they land here and the method returns
                    // 0.
                    default:
                        break;
                }
            }
            // Unmatched input returns 0, which callers cannot tell apart from Off or sRGB by value
            // alone.
            return 0; // 未知模式或值
        }
    }
}
