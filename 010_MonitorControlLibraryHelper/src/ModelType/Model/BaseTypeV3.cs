/*
 * Turns a command array into a mode number from a single value byte at index 70, with no group
 * byte and no use of the UART version: 0x30 to 0x3A give 0 to 10, which is the byte minus 0x30,
 * and any other byte gives 0.
 */
using MonitorControlLibrary.Helper.ModelType.Interface;
namespace MonitorControlLibrary.Helper.ModelType.Model
{
    internal class BaseTypeV3 : IModeTypeConverter
    {
        /// <summary>
        /// The first comparison reads index 70, so arrays shorter than 71 elements throw
        /// IndexOutOfRangeException.
        /// </summary>
        private const int ValueIndex = 70;
        public int ConvertByteToModeValue(byte[] cmdByte, int UARTversion)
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
            if (cmdByte[ValueIndex] == 0x35)
            {
                return 5;
            }
            if (cmdByte[ValueIndex] == 0x36)
            {
                return 6;
            }
            if (cmdByte[ValueIndex] == 0x37)
            {
                return 7;
            }
            if (cmdByte[ValueIndex] == 0x38)
            {
                return 8;
            }
            if (cmdByte[ValueIndex] == 0x39)
            {
                return 9;
            }
            if (cmdByte[ValueIndex] == 0x3A)
            {
                return 10;
            }
            // Unlisted bytes return 0, indistinguishable from byte 0x30.
            return 0;

        }
    }


}
