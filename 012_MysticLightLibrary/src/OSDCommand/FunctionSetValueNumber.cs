/*
 * Byte values 1 to 3 naming Units, Tens and Hundred.
 */
namespace MysticLightLibrary.OSDCommand
{
    public enum FunctionSetValueNumber : byte
    {
        Units = 1,
        Tens = 2,
        Hundred = 3
    }
}
