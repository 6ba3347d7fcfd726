/* Stand-in for the vendor's PELRAVELMysticDll (the scaler's I2C side): _Initial and _GetHWVersion.
 * The hardware version is STUB_SCALER_HW (default 1). */
#include "scaler.h"

int _Initial(int index)
{
    return scaler_valid(index);
}

int _GetHWVersion(int index, unsigned char *version)
{
    const char *hw = getenv("STUB_SCALER_HW");
    if (!scaler_valid(index))
        return 0;
    *version = (unsigned char)(hw ? atoi(hw) : 1);
    return 1;
}
