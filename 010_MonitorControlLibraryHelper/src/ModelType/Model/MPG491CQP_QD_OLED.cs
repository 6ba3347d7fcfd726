/*
 * Converts a monitor reply into a mode number. The byte at offset 8 selects game (0x30) or
 * professional (0x31), and offset 9 selects the entry. With UARTversion 56 or higher, the extended
 * tables are checked first. Whatever they fail to match continues into the older tables, which use
 * numbering one lower for professional entries. A reply no table matches returns 0.
 */
using MonitorControlLibrary.Helper.ModelType.Interface;

//范例: $0000AB07080001010048<1B>
namespace MonitorControlLibrary.Helper.ModelType.Model
{
    class MPG491CQP_QD_OLED: IModeTypeConverter
    {
        private const byte GameMode = 0x30;
        private const byte ProfessionMode = 0x31;
        private const int ModeIndex = 8;
        private const int ValueIndex = 9;

        public int ConvertByteToModeValue(byte[] cmdByte , int UARTversion)
        {
            // 优先处理UartVersion >= 56 的情況
            if (UARTversion >= 56)
            {
                // The threshold is decimal 56. Without a default in either switch, unmatched bytes
                // exit this block and are tried again by the code below.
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
                        case 0x35:
                            return 5; // MMO
                    }
                }
                else if (cmdByte[ModeIndex] == ProfessionMode)
                {
                    // 检查专业模式的值
                    switch (cmdByte[ValueIndex])
                    {
                        // Here DCI-P3 is 6, not 5, because MMO uses 5. For example, 0x31 then 0x34
                        // gives 9 on version 56 or newer and 8 on older versions.
                        case 0x30:
                            return 0; // sRGB
                        case 0x31:
                            return 6; // DCI-P3
                        case 0x32:
                            return 7; // Rec.709
                        case 0x33:
                            return 8; // BT2020
                        case 0x34:
                            return 9; // REC2020
                        case 0x35:
                            return 10; // REC601
                        case 0x36:
                            return 11; // Adobe RGB
                        case 0x37:
                            return 12; // M-book
                        case 0x38:
                            return 13; // Cinema
                        case 0x39:
                            return 14; // AFL Night
                        case 0x3A:
                            return 15; // AMD FreeSync Premium Pro
                    }
                }
            }
            // 如果UartVersion >= 56 检查过後 则继续往下判斷與56(含)之下相同的代碼
            // 因此不放ELSE避免產生邏輯錯誤

            // UartVersion < 56 的情況
            if (cmdByte[ModeIndex] == GameMode)
            {
                // 检查游戏模式的值
                switch (cmdByte[ValueIndex])
                {
                    // MMO at 0x35 has no case here, so below version 56 it reaches default and
                    // returns 0.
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
                    case 0x36:
                        return 10; // Adobe RGB
                    // The older table ends at 0x37. Below version 56, values 0x38 to 0x3A return
                    // 0, while version 56 or newer turns them into 13 to 15.
                    case 0x37:
                        return 11; // M-book
                    default:
                        break;
                }
            }
            // Unknown groups or values return 0, the same as Off and sRGB.
            return 0; // 未知模式或值
        }
    }
}
