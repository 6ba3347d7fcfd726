/* Stand-in for Windows' hid.dll: only HidD_GetHidGuid, giving the HID interface class. */
#include <string.h>

typedef struct { unsigned int d1; unsigned short d2, d3; unsigned char d4[8]; } GUID;

void HidD_GetHidGuid(GUID *guid)
{
    static const GUID hid = { 0x4D1E55B2, 0xF16F, 0x11CF, { 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 } };
    memcpy(guid, &hid, sizeof hid);
}
