namespace MonitorControlLibrary
{
    public enum MonitorMode
    {
        User,
        FPS,
        Racing,
        RTS,
        RPG,
        Reader,
        Cinema,
        Designer,
        HDR,
        AdobeRGB,
        DisplayP3,
        ECO,
        Calibration1,
        Calibration2,
        Calibration3,
        PremiumColor,
        Profile1 = 17,
        Profile2,
        Profile3,
        Profile4,
        Profile5
    }


}
