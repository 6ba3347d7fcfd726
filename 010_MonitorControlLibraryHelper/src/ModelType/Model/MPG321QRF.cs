/*
 * Reads a monitor reply and returns a mode number. The byte at offset 8 picks game (0x30) or
 * professional (0x31), and the byte at offset 9 picks the entry. Version 56 or higher first tries
 * the extended tables, which add MMO and three more professional entries. Anything they miss drops
 * to the older tables. A reply that fits no table returns 0.
 */
using MonitorControlLibrary.Helper.ModelType.Interface;

//范例: $0000AB07080001010048<1B>
namespace MonitorControlLibrary.Helper.ModelType.Model
{
    class MPG321QRF: IModeTypeConverter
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
                // The comparison is against decimal 56. Neither switch has a default, so an
                // unmatched value leaves this block and is checked again below.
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
                        // Professional numbers here start at 6, one above the older table, because
                        // MMO occupies 5. For example, value 0x32 gives 7 on version 56 or newer
                        // but 6 on older versions.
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
                    // Game value 0x35 matches only in the block above. Below version 56 it leaves
                    // this switch, and the method returns 0.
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
                                  // 因為沒有MMO，原本這裡就跳出switch case判斷下一層if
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
                    case 0x37:
                        // Older versions stop at 0x37, so 0x38 to 0x3A return 0 there. Version 56
                        // or newer maps them to 13 to 15.
                        return 11; // M-book
                                   // 因為沒有Cinema、AFL Night、AMD FreeSync Premium Pro，原本這裡就跳出switch case判斷下一層if
                }
            }
            // Unknown groups or values return 0, the same as Off and sRGB.
            return 0; // 未知模式或值
        }
    }
}
