// 介面不需要 using
// 上層調用以下的方法 透過定義一個名為 cmdbyte 的byte數列，
// 根據不同的 cmdbyte 及 UART 版本，回傳相應的 ModeValue
namespace MonitorControlLibrary.Helper.ModelType.Interface
{
    interface IModeTypeConverter
    {
        /// <summary>
        /// Each monitor model implements this and decides whether UARTversion changes its mapping
        /// table.
        /// </summary>
        int ConvertByteToModeValue(byte[] cmdByte, int UARTversion);
    }
}
