/*
 * Offsets 0 to 10 in command bytes: header, direction, eight CMD slots, END_CMD.
 */
namespace MysticLightLibrary.OSDCommand
{
    public enum CommandBytesFormat
    {
        CMD_Header = 0,
        RW_Direction = 1,
        CMD1 = 2,
        CMD2 = 3,
        CMD3 = 4,
        CMD4 = 5,
        CMD5 = 6,
        CMD6 = 7,
        CMD7 = 8,
        CMD8 = 9,
        END_CMD = 10
    }
}
