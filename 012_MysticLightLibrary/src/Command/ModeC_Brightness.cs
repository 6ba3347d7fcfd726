/*
 * Byte-valued switch where 0x00 means Disable and 0x01 means Enable.
 */
namespace MysticLightLibrary.Command
{
    public enum ModeC_Brightness : byte
    {
        Disable = 0x00,
        Enable = 0x01
    }
}
