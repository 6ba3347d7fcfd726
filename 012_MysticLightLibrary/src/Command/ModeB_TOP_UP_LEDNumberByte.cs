/*
 * Numbers LEDs 1 to 24 as ColorA through ColorX. Each member carries a Command attribute that
 * names three ModeB_TOP_UP members, given in the order of their _R, _G and _B suffixes. Reading a
 * member's attribute therefore yields the three channel entries for that LED number.
 */
namespace MysticLightLibrary.Command
{
    /// <summary>
    /// The values are contiguous and one-based, with no member at 0. A default or uninitialized
    /// value of this type therefore matches no named LED.
    /// </summary>
    public enum ModeB_TOP_UP_LEDNumberByte
    {
        [Command(ModeB_TOP_UP.ColorA_R, ModeB_TOP_UP.ColorA_G, ModeB_TOP_UP.ColorA_B)]
        ColorA = 1,
        [Command(ModeB_TOP_UP.ColorB_R, ModeB_TOP_UP.ColorB_G, ModeB_TOP_UP.ColorB_B)]
        ColorB = 2,
        [Command(ModeB_TOP_UP.ColorC_R, ModeB_TOP_UP.ColorC_G, ModeB_TOP_UP.ColorC_B)]
        ColorC = 3,
        /// <summary>
        /// Every attribute follows the same pattern as this one: ColorD = 4 takes ColorD_R,
        /// ColorD_G and ColorD_B, always in R, G, B order.
        /// </summary>
        [Command(ModeB_TOP_UP.ColorD_R, ModeB_TOP_UP.ColorD_G, ModeB_TOP_UP.ColorD_B)]
        ColorD = 4,
        [Command(ModeB_TOP_UP.ColorE_R, ModeB_TOP_UP.ColorE_G, ModeB_TOP_UP.ColorE_B)]
        ColorE = 5,
        [Command(ModeB_TOP_UP.ColorF_R, ModeB_TOP_UP.ColorF_G, ModeB_TOP_UP.ColorF_B)]
        ColorF = 6,
        [Command(ModeB_TOP_UP.ColorG_R, ModeB_TOP_UP.ColorG_G, ModeB_TOP_UP.ColorG_B)]
        ColorG = 7,
        [Command(ModeB_TOP_UP.ColorH_R, ModeB_TOP_UP.ColorH_G, ModeB_TOP_UP.ColorH_B)]
        ColorH = 8,
        [Command(ModeB_TOP_UP.ColorI_R, ModeB_TOP_UP.ColorI_G, ModeB_TOP_UP.ColorI_B)]
        ColorI = 9,
        [Command(ModeB_TOP_UP.ColorJ_R, ModeB_TOP_UP.ColorJ_G, ModeB_TOP_UP.ColorJ_B)]
        ColorJ = 10,
        [Command(ModeB_TOP_UP.ColorK_R, ModeB_TOP_UP.ColorK_G, ModeB_TOP_UP.ColorK_B)]
        ColorK = 11,
        [Command(ModeB_TOP_UP.ColorL_R, ModeB_TOP_UP.ColorL_G, ModeB_TOP_UP.ColorL_B)]
        ColorL = 12,
        [Command(ModeB_TOP_UP.ColorM_R, ModeB_TOP_UP.ColorM_G, ModeB_TOP_UP.ColorM_B)]
        ColorM = 13,
        [Command(ModeB_TOP_UP.ColorN_R, ModeB_TOP_UP.ColorN_G, ModeB_TOP_UP.ColorN_B)]
        ColorN = 14,
        [Command(ModeB_TOP_UP.ColorO_R, ModeB_TOP_UP.ColorO_G, ModeB_TOP_UP.ColorO_B)]
        ColorO = 15,
        [Command(ModeB_TOP_UP.ColorP_R, ModeB_TOP_UP.ColorP_G, ModeB_TOP_UP.ColorP_B)]
        ColorP = 16,
        [Command(ModeB_TOP_UP.ColorQ_R, ModeB_TOP_UP.ColorQ_G, ModeB_TOP_UP.ColorQ_B)]
        ColorQ = 17,
        [Command(ModeB_TOP_UP.ColorR_R, ModeB_TOP_UP.ColorR_G, ModeB_TOP_UP.ColorR_B)]
        ColorR = 18,
        [Command(ModeB_TOP_UP.ColorS_R, ModeB_TOP_UP.ColorS_G, ModeB_TOP_UP.ColorS_B)]
        ColorS = 19,
        [Command(ModeB_TOP_UP.ColorT_R, ModeB_TOP_UP.ColorT_G, ModeB_TOP_UP.ColorT_B)]
        ColorT = 20,
        [Command(ModeB_TOP_UP.ColorU_R, ModeB_TOP_UP.ColorU_G, ModeB_TOP_UP.ColorU_B)]
        ColorU = 21,
        [Command(ModeB_TOP_UP.ColorV_R, ModeB_TOP_UP.ColorV_G, ModeB_TOP_UP.ColorV_B)]
        ColorV = 22,
        [Command(ModeB_TOP_UP.ColorW_R, ModeB_TOP_UP.ColorW_G, ModeB_TOP_UP.ColorW_B)]
        ColorW = 23,
        /// <summary>
        /// ColorX = 24 is the highest value, so the valid range is 1 through 24 inclusive.
        /// </summary>
        [Command(ModeB_TOP_UP.ColorX_R, ModeB_TOP_UP.ColorX_G, ModeB_TOP_UP.ColorX_B)]
        ColorX = 24
    }
}
