/*
 * Turns a command array into a mode number from the group byte at index 8 and the value byte at
 * index 9, with the table chosen by UART version. From version 56, group 48 maps 0x30 to 0x35 onto
 * 0 to 5 and group 49 maps 0x31 to 0x3A onto 6 to 15; below 56, group 48 stops at 0x34 and group
 * 49 maps 0x31 to 0x37 onto 5 to 11. For example, value byte 55 in group 49 gives 12 on version 56
 * and 11 on version 55. Unmatched pairs give 0.
 */
using MonitorControlLibrary.Helper.ModelType.Interface;

namespace MonitorControlLibrary.Helper.ModelType.Model
{
    class MAG341CQP_QD_OLED : IModeTypeConverter
    {
        private const byte GameMode = 48;
        private const byte ProfessionMode = 49;

        private const int ModeIndex = 8;
        private const int ValueIndex = 9;

       
        /// <summary>
        /// Reads literal indices 8 and 9 and group bytes 48 and 49, which equal the class
        /// constants; decimal comparisons such as 53 match the same byte as 0x35.
        /// </summary>
        public int ConvertByteToModeValue(byte[] cmdByte, int UARTversion)
        {
            if (UARTversion >= 56)
            {
                // Version 56 and above; the array still needs at least ten elements.
                if (cmdByte[8] == 48)
                {
                    if (cmdByte[9] == 0x30)
                    {
                        return 0;// MONITOR_MODE_EYECARE
                    }
                    if (cmdByte[9] == 0x31)
                    {
                        return 1;// MONITOR_MODE_SRGB
                    }
                    if (cmdByte[9] == 0x32)
                    {
                        return 2;// MONITOR_MODE_RTS
                    }
                    if (cmdByte[9] == 0x33)
                    {
                        return 3;//MONITOR_MODE_FPS
                    }
                    if (cmdByte[9] == 0x34)
                    {
                        return 4;//MONITOR_MODE_MOBA
                    }
                    if (cmdByte[9] == 53)
                    {
                        return 5;//MONITOR_MODE_ESPORTS4
                    }
                    // Each group in the newer branch returns 0 on an unlisted value instead of
                    // falling through to the end.
                    return 0;
                }
                if (cmdByte[8] == 49)
                {
                    if (cmdByte[9] == 0x30)
                    {
                        return 0;
                    }
                    if (cmdByte[9] == 0x31)
                    {
                        return 6;//MONITOR_MODE_FILMMAKER
                    }
                    // 50 is 0x32; with the newer offset, value byte minus 48, plus 5, it gives 7.
                    if (cmdByte[9] == 50)
                    {
                        return 7;//MONITOR_MODE_WEBDESIGNER
                    }
                    if (cmdByte[9] == 51)
                    {
                        return 8;//MONITOR_MODE_PHOTOGRAPHER
                    }
                    if (cmdByte[9] == 52)
                    {
                        return 9;
                    }
                    if (cmdByte[9] == 53)
                    {
                        return 10;
                    }
                    if (cmdByte[9] == 54)
                    {
                        return 11;
                    }
                    if (cmdByte[9] == 55)
                    {
                        return 12;
                    }
                    if (cmdByte[9] == 56)
                    {
                        return 13;
                    }
                    if (cmdByte[9] == 57)
                    {
                        return 14;
                    }
                    // 58 is 0x3A, the newer table's last entry: 10 plus 5 gives 15.
                    if (cmdByte[9] == 58)
                    {
                        return 15;//MONITOR_MODE_CUSTOM
                    }
                    return 0;
                }
            }
            else
            {
                // Older table for versions below 56: group 48 stops at 0x34 and returns 0 for
                // anything else.
                if (cmdByte[8] == 48)
                {
                    if (cmdByte[9] == 0x30)
                    {
                        return 0;// MONITOR_MODE_EYECARE
                    }
                    if (cmdByte[9] == 0x31)
                    {
                        return 1;// MONITOR_MODE_SRGB
                    }
                    if (cmdByte[9] == 0x32)
                    {
                        return 2;// MONITOR_MODE_RTS
                    }
                    if (cmdByte[9] == 0x33)
                    {
                        return 3;//MONITOR_MODE_FPS
                    }
                    if (cmdByte[9] == 0x34)
                    {
                        return 4;//MONITOR_MODE_MOBA
                    }
                    return 0;
                }
                // Older group 49 numbering is value byte minus 48, plus 4, one lower than the
                // newer table for the same byte.
                if (cmdByte[8] == 49)
                {
                    if (cmdByte[9] == 48)
                    {
                        return 0;
                    }
                    if (cmdByte[9] == 0x31)
                    {
                        return 5;
                    }
                    if (cmdByte[9] == 0x32)
                    {
                        return 6;
                    }
                    if (cmdByte[9] == 0x33)
                    {
                        return 7;
                    }
                    if (cmdByte[9] == 0x34)
                    {
                        return 8;
                    }
                    if (cmdByte[9] == 53)
                    {
                        return 9;
                    }
                    if (cmdByte[9] == 54)
                    {
                        return 10;
                    }
                    if (cmdByte[9] == 55)
                    {
                        // 55 gives 11, the older table's highest result; values 56 to 58 reach the
                        // final 0.
                        return 11;
                    }
                }
            }
            // Reached only for a group byte other than 48 or 49, or for an unlisted value in the
            // older group 49.
            return 0;
        }
    }

}
