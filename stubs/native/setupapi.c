/* Stand-in for Windows' setupapi.dll: lists the stand-in monitors of monitor.h as the HID device
 * interfaces present, with their device paths. */
#include <string.h>
#include "monitor.h"

#pragma pack(push, 1)
typedef struct { int Size; unsigned char InterfaceClassGuid[16]; int Flags; void *Reserved; } DeviceInterfaceData;
typedef struct { int Size; char DevicePath[256]; } DeviceInterfaceDetailData;
#pragma pack(pop)

void *SetupDiGetClassDevs(void *classGuid, const char *enumerator, void *parent, unsigned int flags)
{
    return (void *)0x5e70;
}

int SetupDiEnumDeviceInterfaces(void *set, unsigned int devInfo, void *classGuid, unsigned int index, DeviceInterfaceData *data)
{
    if ((int)index >= stub_monitor_count())
        return 0;
    memcpy(data->InterfaceClassGuid, classGuid, 16);
    data->Flags = 1;
    data->Reserved = (void *)(long)index;
    return 1;
}

/* Called once with no buffer to learn the size, then with a DeviceInterfaceDetailData. */
int SetupDiGetDeviceInterfaceDetail(void *set, DeviceInterfaceData *data, DeviceInterfaceDetailData *detail,
                                    unsigned int size, unsigned int *required, void *devInfo)
{
    const char *path = stub_monitor_paths[(long)data->Reserved];
    if (required)
        *required = (unsigned int)(sizeof(int) + strlen(path) + 1);
    if (!detail)
        return 0;
    strncpy(detail->DevicePath, path, sizeof detail->DevicePath - 1);
    return 1;
}

int SetupDiDestroyDeviceInfoList(void *set)
{
    return 1;
}
