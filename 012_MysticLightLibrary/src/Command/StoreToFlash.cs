/*
 * Byte flag whose default is Disable (0); Enable is 1.
 */
namespace MysticLightLibrary.Command
{
    public enum StoreToFlash : byte
    {
        Disable = 0,
        Enable = 1
    }
}
