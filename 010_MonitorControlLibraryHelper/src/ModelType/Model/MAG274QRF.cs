/*
 * Turns a command array into a mode number from a group byte at index 8 and a value byte at index
 * 9; the UART version is not consulted. Group 48 maps 0x30 to 0x34 onto 0 to 4, group 49 maps 0x30
 * to 0 and 0x31 to 0x35 onto 5 to 9, and any other pair gives 0.
 */
using System;
using MonitorControlLibrary.Helper.ModelType.Interface;
namespace MonitorControlLibrary.Helper.ModelType.Model
{
    class MAG274QRF : IModeTypeConverter
    {
        private const Byte GameMode = 48;
        private const Byte ProfessionMode = 49;

        private const int ModeIndex = 8;
        private const int ValueIndex = 9;

        /// <summary>
        /// Needs an array of at least ten elements whenever byte 8 is 48 or 49.
        /// </summary>
        public int ConvertByteToModeValue(byte[] cmdByte, int UARTversion)
        {
            if (cmdByte[ModeIndex] == GameMode)
            {
                if (cmdByte[ValueIndex] == 0x30)
                {
                    return 0;// MONITOR_MODE_EYECARE
                }
                if (cmdByte[ValueIndex] == 0x31)
                {
                    return 1;// MONITOR_MODE_SRGB
                }
                if (cmdByte[ValueIndex] == 0x32)
                {
                    return 2;// MONITOR_MODE_RTS
                }
                if (cmdByte[ValueIndex] == 0x33)
                {
                    return 3;//MONITOR_MODE_FPS
                }
                if (cmdByte[ValueIndex] == 0x34)
                {
                    return 4;//MONITOR_MODE_MOBA
                }
            }
            else if (cmdByte[ModeIndex] == ProfessionMode)
            {
                if (cmdByte[ValueIndex] == 0x30)
                {
                    return 0;// MONITOR_MODE_EYECARE
                }
                if (cmdByte[ValueIndex] == 0x31)
                {
                    return 5;//MONITOR_MODE_FILMMAKER
                }
                if (cmdByte[ValueIndex] == 0x32)
                {
                    return 6;//MONITOR_MODE_WEBDESIGNER
                }
                if (cmdByte[ValueIndex] == 0x33)
                {
                    return 7;//MONITOR_MODE_PHOTOGRAPHER
                }
                if (cmdByte[ValueIndex] == 0x34)
                {
                    return 8;// MONITOR_MODE_EDITOR
                }
                // Last group 49 entry: 0x35 minus 0x30 is 5, plus 4 gives 9; 0x36 and above fall
                // through.
                if (cmdByte[ValueIndex] == 0x35)
                {
                    return 9;//MONITOR_MODE_CUSTOM
                }
            }
            // Also returned for an unknown group byte, so callers cannot tell that case from mode
            // 0.
            return 0;
        }
    }

}
