/* Stand-in for the vendor's PELRAVELMysticDll_MTK: the same calls as PELRAVELMysticDll. */
#include "PELRAVELMysticDll.c"
