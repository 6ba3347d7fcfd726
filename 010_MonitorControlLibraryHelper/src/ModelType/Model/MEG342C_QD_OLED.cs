/*
 * Turns a reply frame into one flat mode number. One byte picks between two mode groups and the
 * next byte picks an entry within that group. Both groups share one numbering, with the second
 * group following the first. The UART version decides which tables apply, since the first group
 * has six entries from version 56 on and five below it. A frame that matches no entry yields 0.
 */
using System;
using MonitorControlLibrary.Helper.ModelType.Interface;
namespace MonitorControlLibrary.Helper.ModelType.Model
{
    class MEG342C_QD_OLED : IModeTypeConverter
    {
        /// <summary>
        /// These are the only values that count at ModeIndex. Any other byte there skips both
        /// groups, and the method returns 0.
        /// </summary>
        private const Byte GameMode = 48;
        private const Byte ProfessionMode = 49;

        /// <summary>
        /// These are fixed positions in the frame, so cmdByte needs at least ten bytes or the
        /// indexing throws IndexOutOfRangeException.
        /// </summary>
        private const int ModeIndex = 8;
        private const int ValueIndex = 9;

        /// <summary>
        /// Tests the bytes one value at a time and returns on the first match. The result is a
        /// position in the combined list, not the raw byte.
        /// </summary>
        public int ConvertByteToModeValue(byte[] cmdByte, int UARTversion)
        {
            // From version 56 on, the game table is longer, which moves every profession number up
            // by one compared with the older branch.
            if (UARTversion >= 56)
            {
                if (cmdByte[ModeIndex] == GameMode)
                {
                    // Value bytes 0x30 to 0x35 map to 0 to 5, which is the byte minus 0x30.
                    if (cmdByte[ValueIndex] == 0x30)
                    {
                        return 0;
                    }
                    if (cmdByte[ValueIndex] == 0x31)
                    {
                        return 1;
                    }
                    if (cmdByte[ValueIndex] == 0x32)
                    {
                        return 2;
                    }
                    if (cmdByte[ValueIndex] == 0x33)
                    {
                        return 3;
                    }
                    if (cmdByte[ValueIndex] == 0x34)
                    {
                        return 4;
                    }
                    if (cmdByte[ValueIndex] == 0x35)
                    {
                        return 5;
                    }
                }
                else if (cmdByte[ModeIndex] == ProfessionMode)
                {
                    // 0x30 gives 0 in both groups, so the result alone cannot tell a profession
                    // frame from a game frame here.
                    if (cmdByte[ValueIndex] == 0x30)
                    {
                        return 0;
                    }
                    if (cmdByte[ValueIndex] == 0x31)
                    {
                        // Profession numbers continue after the last game entry: 0x31 gives 6 and
                        // each later byte adds one, up to 0x3A giving 15. For example, mode byte
                        // 49 with value 0x33 returns 8.
                        return 6;
                    }
                    if (cmdByte[ValueIndex] == 0x32)
                    {
                        return 7;
                    }
                    if (cmdByte[ValueIndex] == 0x33)
                    {
                        return 8;
                    }
                    if (cmdByte[ValueIndex] == 0x34)
                    {
                        return 9;
                    }
                    if (cmdByte[ValueIndex] == 0x35)
                    {
                        return 10;
                    }
                    if (cmdByte[ValueIndex] == 0x36)
                    {
                        return 11;
                    }
                    if (cmdByte[ValueIndex] == 0x37)
                    {
                        return 12;
                    }
                    if (cmdByte[ValueIndex] == 0x38)
                    {
                        return 13;
                    }
                    if (cmdByte[ValueIndex] == 0x39)
                    {
                        return 14;
                    }
                    if (cmdByte[ValueIndex] == 0x3A)
                    {
                        return 15;
                    }
                }
            }
            else
            {
                // Below version 56, game bytes 0x30 to 0x34 map to 0 to 4.
                if (cmdByte[ModeIndex] == GameMode)
                {
                    if (cmdByte[ValueIndex] == 0x30)
                    {
                        return 0;
                    }
                    if (cmdByte[ValueIndex] == 0x31)
                    {
                        return 1;
                    }
                    if (cmdByte[ValueIndex] == 0x32)
                    {
                        return 2;
                    }
                    if (cmdByte[ValueIndex] == 0x33)
                    {
                        return 3;
                    }
                    if (cmdByte[ValueIndex] == 0x34)
                    {
                        return 4;
                    }
                }
                else if (cmdByte[ModeIndex] == ProfessionMode)
                {
                    if (cmdByte[ValueIndex] == 0x30)
                    {
                        return 0;
                    }
                    if (cmdByte[ValueIndex] == 0x31)
                    {
                        // With one game entry fewer, profession numbers start at 5 and 0x37 gives
                        // 11. The same 0x33 that gives 8 from version 56 on gives 7 here.
                        return 5;
                    }
                    if (cmdByte[ValueIndex] == 0x32)
                    {
                        return 6;
                    }
                    if (cmdByte[ValueIndex] == 0x33)
                    {
                        return 7;
                    }
                    if (cmdByte[ValueIndex] == 0x34)
                    {
                        return 8;
                    }
                    if (cmdByte[ValueIndex] == 0x35)
                    {
                        return 9;
                    }
                    if (cmdByte[ValueIndex] == 0x36)
                    {
                        return 10;
                    }
                    if (cmdByte[ValueIndex] == 0x37)
                    {
                        return 11;
                    }
                }
            }
            // Reached for an unknown mode byte or an unlisted value, such as 0x36 in game mode.
            // The caller gets 0, the same as a real first entry.
            return 0;
        }
    }


}
