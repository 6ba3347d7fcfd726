/*
 * Reads a monitor reply and returns a mode number. The byte at offset 8 picks the group, game
 * (0x30) or professional (0x31), and the byte at offset 9 picks the entry in that group. When
 * UARTversion is 56 or higher, the extended tables are tried first. Any reply they do not match
 * falls through to the older tables, so the older numbering applies. A reply that matches nothing
 * returns 0.
 */
using MonitorControlLibrary.Helper.ModelType.Interface;

//范例: $0000AB07080001010048<1B>
namespace MonitorControlLibrary.Helper.ModelType.Model
{
    class MPG273CQRX_QD: IModeTypeConverter
    {
        /// <summary>
        /// These are the group selectors compared with cmdByte[ModeIndex]. Any other byte there
        /// skips every switch, and the method returns 0.
        /// </summary>
        private const byte GameMode = 0x30;
        private const byte ProfessionMode = 0x31;
        /// <summary>
        /// These are the offsets into the reply. The array needs at least ten bytes, or indexing
        /// throws IndexOutOfRangeException; a null array throws NullReferenceException.
        /// </summary>
        private const int ModeIndex = 8;
        private const int ValueIndex = 9;

        public int ConvertByteToModeValue(byte[] cmdByte , int UARTversion)
        {
            // 優先處理UartVersion >= 56 的情況
            if (UARTversion >= 56)
            {
                // The test is against decimal 56. These switches have no default, so an unmatched
                // value leaves the block, and control reaches the older checks below.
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
                        case 0x35:
                            return 5; // MMO
                    }
                }
                else if (cmdByte[ModeIndex] == ProfessionMode)
                {
                    // 檢查專業模式的值
                    switch (cmdByte[ValueIndex])
                    {
                        // In this table the professional numbers start at 6 because MMO takes 5.
                        // For example, mode 0x31 with value 0x33 gives 8 here, but the older table
                        // gives 7 for the same bytes.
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
                        // 0x3A gives 15 only when the version is 56 or newer. On older versions
                        // the same byte reaches the second table and returns 14.
                        case 0x3A:
                            return 15; // AMD FreeSync Premium Pro
                    }
                }
            }
            // 如果UartVersion >= 56 檢查過後 則繼續往下判斷與56(含)之下相同的代碼
            // 因此不放ELSE避免產生邏輯錯誤

            // UartVersion < 56 的情況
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
                    case 0x35:
                        return 9; // REC601
                    case 0x36:
                        return 10; // Adobe RGB
                    case 0x37:
                        return 11; // M-book
                    case 0x38:
                        return 12; // Cinema
                    case 0x39:
                        return 13; // AFL Night
                    case 0x3A:
                        return 14; // Win Desktop
                    default:
                        break;
                }
            }
            // This is reached when the group byte is neither selector or the value matches no
            // case. The result is the same 0 that Off and sRGB return.
            return 0; // 未知模式或值
        }
    }
}
