/*
 * Turns a command array into a mode number from two bytes: a group byte at index 8 and a value
 * byte at index 9. Group 48 maps 0x30 to 0x34 onto 0 to 4, group 49 maps 0x30 to 0 and 0x31 to
 * 0x34 onto 5 to 8, and anything else gives 0; the UART version has no effect.
 */
using System;
using MonitorControlLibrary.Helper.ModelType.Interface;

namespace MonitorControlLibrary.Helper.ModelType.Model
{
    class BaseType : IModeTypeConverter
    {
        private const Byte GameMode = 48;
        private const Byte ProfessionMode = 49;

        private const int ModeIndex = 8;
        private const int ValueIndex = 9;

        /// <summary>
        /// Callers must pass at least ten elements, since index 9 is read whenever byte 8 is 48 or
        /// 49.
        /// </summary>
        public int ConvertByteToModeValue(byte[] cmdByte, int UARTversion)
        {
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
                    // Group 49 numbers follow the group 48 range: value byte minus 0x30, plus 4,
                    // so 0x31 gives 5.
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
            }
            return 0;
        }
    }


}
