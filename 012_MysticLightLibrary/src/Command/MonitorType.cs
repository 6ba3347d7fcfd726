/*
 * Four monitor kinds as int values 0 to 3, with Common as default.
 */
namespace MysticLightLibrary.Command
{
    public enum MonitorType : int
    {
        Common = 0,
        SupportGI = 1,
        MPG = 2,
        MAG = 3
    }
}
