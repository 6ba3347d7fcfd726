/* Stand-in for the vendor's PELRAVELMysticDll_I2C: the same calls as PELRAVELMysticDll. */
#include "PELRAVELMysticDll.c"
