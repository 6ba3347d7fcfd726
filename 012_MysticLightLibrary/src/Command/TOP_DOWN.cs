/*
 * Int positions for the TOP_DOWN group: eleven mode entries at 12 to 22 and nine R, G, B triples
 * at 50 to 76.
 */
namespace MysticLightLibrary.Command
{
    public enum TOP_DOWN
    {
        /// <summary>
        /// Each of these eleven values is the same-named TOP_UP value plus 11. For example,
        /// LightingMode is 1 there and 12 here, and CORSAIR_Opt2 is 11 there and 22 here.
        /// </summary>
        LightingMode = 12,
        Color1_R = 13,
        Color1_G = 14,
        Color1_B = 15,
        Speed = 16,
        Brightness = 17,
        Color2_R = 18,
        Color2_G = 19,
        Color2_B = 20,


        CORSAIR_Opt1 = 21,
        CORSAIR_Opt2 = 22,

        //ModeB TOP_DOWN
        ColorA_R = 50,
        /// <summary>
        /// The triples are consecutive, so color k (A as 0) starts at 50 + 3k. ColorC_R is 56, and
        /// ColorI_B ends at 76.
        /// </summary>
        ColorA_G = 51,
        ColorA_B = 52,
        ColorB_R = 53,
        ColorB_G = 54,
        ColorB_B = 55,
        ColorC_R = 56,
        ColorC_G = 57,
        ColorC_B = 58,
        ColorD_R = 59,
        ColorD_G = 60,
        ColorD_B = 61,
        ColorE_R = 62,
        ColorE_G = 63,
        ColorE_B = 64,
        ColorF_R = 65,
        ColorF_G = 66,
        ColorF_B = 67,
        ColorG_R = 68,
        ColorG_G = 69,
        ColorG_B = 70,
        ColorH_R = 71,
        ColorH_G = 72,
        ColorH_B = 73,
        ColorI_R = 74,
        ColorI_G = 75,
        ColorI_B = 76,
    }
}
