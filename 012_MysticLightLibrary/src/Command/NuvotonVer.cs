namespace MysticLightLibrary.Command
{
    public enum NuvotonVer : byte
    {
        None = 0xff,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        V5 = 5,
        V6 = 6,
        V7= 7,
        V8 = 8,
        V10 = 10,
        V12 = 12,
        V11 = 11,
        V13 = 13,
        V14 = 14,
        V15 = 15,
        V17 = 17,
        V20 = 20,
        V21 = 21,
        V22 = 22,
        V24 = 24,
        V25 = 25
    }
}
