/*
 * Converts a reply to a mode number with one fixed table for every UARTversion value. The byte at
 * offset 8 chooses game (0x30) or professional (0x31), and the byte at offset 9 chooses the entry.
 * Professional numbers continue from 5, after game numbers 0 to 4.
 */
using MonitorControlLibrary.Helper.ModelType.Interface;

//范例: $0000AB07080001010048<1B>
namespace MonitorControlLibrary.Helper.ModelType.Model
{
    class MPG275CQRXF: IModeTypeConverter
    {
        private const byte GameMode = 0x30;
        private const byte ProfessionMode = 0x31;
        private const int ModeIndex = 8;
        private const int ValueIndex = 9;

        public int ConvertByteToModeValue(byte[] cmdByte , int UARTversion)
        {
            // Uart Version默認 >= 0x56
            if (cmdByte[ModeIndex] == GameMode)
            {
                // 檢查遊戲模式的值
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
                // 檢查專業模式的值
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
                    // The table skips 0x35 and 0x36, so those values reach default and return 0,
                    // while 0x37 gives 9.
                    case 0x37:
                        return 9; // Win Desktop
                    default:
                        break;
                }
            }
            // Unknown groups or values return 0, the same as Off and sRGB.
            return 0; // 未知模式或值
        }
    }
}
