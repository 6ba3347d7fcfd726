namespace MysticLightLibrary
{
    /// <summary>
    /// Members shared by the temperature lighting commands; CommandProtocolVer39 imports it with
    /// using static and needs none of them yet.
    /// </summary>
    public static class TemperatureLightingInterface
    {
    }
}
