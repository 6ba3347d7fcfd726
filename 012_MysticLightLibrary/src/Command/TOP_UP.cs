/*
 * Int positions for the TOP_UP group: eleven mode entries at 1 to 11, then nine R, G, B triples
 * written as 22 plus a running count from 1 to 27.
 */
namespace MysticLightLibrary.Command
{
    public enum TOP_UP
    {
        /// <summary>
        /// These values are 11 below TOP_DOWN's 12 to 22, and the triples end at 49, just below
        /// TOP_DOWN's 50. The two enums therefore share no value.
        /// </summary>
        LightingMode = 1,
        Color1_R = 2,
        Color1_G = 3,
        Color1_B = 4,
        Speed = 5,
        Brightness = 6,
        Color2_R = 7,
        Color2_G = 8,
        Color2_B = 9,

        CORSAIR_Opt1 = 10,
        CORSAIR_Opt2 = 11,

        //ModeB TOP_UP
        ColorA_R = 22 + 1,
        ColorA_G = 22 + 2,
        ColorA_B = 22 + 3,
        ColorB_R = 22 + 4,
        ColorB_G = 22 + 5,
        ColorB_B = 22 + 6,
        ColorC_R = 22 + 7,
        ColorC_G = 22 + 8,
        ColorC_B = 22 + 9,
        ColorD_R = 22 + 10,
        ColorD_G = 22 + 11,
        ColorD_B = 22 + 12,
        ColorE_R = 22 + 13,
        ColorE_G = 22 + 14,
        ColorE_B = 22 + 15,
        ColorF_R = 22 + 16,
        ColorF_G = 22 + 17,
        ColorF_B = 22 + 18,
        ColorG_R = 22 + 19,
        ColorG_G = 22 + 20,
        ColorG_B = 22 + 21,
        ColorH_R = 22 + 22,
        ColorH_G = 22 + 23,
        ColorH_B = 22 + 24,
        /// <summary>
        /// ColorI_B is 22 + 27 = 49; nine colors times three channels give the 27 offsets.
        /// </summary>
        ColorI_R = 22 + 25,
        ColorI_G = 22 + 26,
        ColorI_B = 22 + 27,

    }
}
