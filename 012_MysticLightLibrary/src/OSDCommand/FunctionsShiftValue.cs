/*
 * Byte values 0x30 to 0x35 for One to Six, each the name's count plus 0x2F.
 */
namespace MysticLightLibrary.OSDCommand
{
    public enum FunctionsShiftValue : byte
    {
        One = 0x30,
        Two = 0x31,
        Three = 0x32,
        Four = 0x33,
        Five = 0x34,
        Six = 0x35
    }
}
