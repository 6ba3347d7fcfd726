/* Stand-in for Windows' user32.dll, shared by every part: only the functions the parts call.
 * Mouse: pointer speed (default 10), wheel scroll lines (default 3) and double-click time (default
 * 500 ms) keep what is set. Displays: STUB_DISPLAY_COUNT of them (0 to 2; default 2), each an
 * adapter \\.\DISPLAYn with one monitor and a few modes; a mode that is set is kept, so a later
 * read shows it. Windows: those whose titles STUB_WINDOWS lists (separated by ';') exist;
 * PostMessage to one appends "<title> <message> <wParam> <lParam>" to the file STUB_MESSAGE_LOG.
 * GetDC hands out the desktop's DC, which gdi32.c copies from. */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

void *RegisterDeviceNotification(void *recipient, void *filter, int flags)
{
    return (void *)0x0de0;
}

int UnregisterDeviceNotification(void *handle)
{
    return handle == (void *)0x0de0;
}

/* Device contexts: every window's is the desktop's, which gdi32.c copies from. */
void *GetDC(void *window)
{
    return (void *)0x0dc0;
}

int ReleaseDC(void *window, void *dc)
{
    return dc == (void *)0x0dc0;
}

/* Mouse */
#define SPI_SETDOUBLECLICKTIME 0x0020
#define SPI_GETWHEELSCROLLLINES 0x0068
#define SPI_SETWHEELSCROLLLINES 0x0069
#define SPI_GETMOUSESPEED 0x0070
#define SPI_SETMOUSESPEED 0x0071

static unsigned int mouse_speed = 10, wheel_lines = 3, double_click_time = 500;

/* pvParam is a value for the set actions and a pointer for the get actions. */
int SystemParametersInfo(unsigned int action, unsigned int uiParam, uintptr_t pvParam, unsigned int winIni)
{
    switch (action) {
    case SPI_SETDOUBLECLICKTIME: double_click_time = uiParam; return 1;
    case SPI_SETWHEELSCROLLLINES: wheel_lines = uiParam; return 1;
    case SPI_SETMOUSESPEED:
        if ((unsigned int)pvParam < 1 || (unsigned int)pvParam > 20)
            return 0;
        mouse_speed = (unsigned int)pvParam;
        return 1;
    case SPI_GETWHEELSCROLLLINES: *(unsigned int *)pvParam = wheel_lines; return 1;
    case SPI_GETMOUSESPEED: *(unsigned int *)pvParam = mouse_speed; return 1;
    }
    return 0;
}

unsigned int GetDoubleClickTime(void)
{
    return double_click_time;
}

/* Displays */
typedef struct {
    int cb;
    char DeviceName[32], DeviceString[128];
    int StateFlags;
    char DeviceID[128], DeviceKey[128];
} DISPLAY_DEVICEA;

typedef struct {
    char dmDeviceName[32];
    unsigned short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    unsigned int dmFields;
    int dmPositionX, dmPositionY;
    unsigned int dmDisplayOrientation, dmDisplayFixedOutput;
    short dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    char dmFormName[32];
    unsigned short dmLogPixels;
    unsigned int dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
    unsigned int dmICMMethod, dmICMIntent, dmMediaType, dmDitherType, dmReserved1, dmReserved2, dmPanningWidth, dmPanningHeight;
} DEVMODEA;

#define DM_DISPLAYORIENTATION 0x00000080
#define DM_BITSPERPEL 0x00040000
#define DM_PELSWIDTH 0x00080000
#define DM_PELSHEIGHT 0x00100000
#define DM_DISPLAYFLAGS 0x00200000
#define DM_DISPLAYFREQUENCY 0x00400000
#define ENUM_CURRENT_SETTINGS -1
#define DISP_CHANGE_BADMODE -2
#define DISP_CHANGE_BADPARAM -5

typedef struct { unsigned int width, height, frequency, bits; } Mode;
static const char *monitor_names[2] = { "MSI MAG274QRF", "MSI PRO MP241X" };
static const Mode display_modes[2][6] = {
    { { 1920, 1080, 60, 32 }, { 1920, 1080, 144, 32 }, { 2560, 1440, 60, 32 }, { 2560, 1440, 144, 32 }, { 2560, 1440, 165, 32 }, { 2560, 1440, 60, 16 } },
    { { 1024, 576, 60, 32 }, { 1280, 1024, 60, 32 }, { 1920, 1080, 60, 32 }, { 1920, 1080, 75, 32 }, { 1920, 1080, 60, 16 }, { 0, 0, 0, 0 } },
};
static Mode display_current[2] = { { 2560, 1440, 165, 32 }, { 1920, 1080, 60, 32 } };
static unsigned int display_orientation[2];

static int display_count(void)
{
    const char *count = getenv("STUB_DISPLAY_COUNT");
    int n = count ? atoi(count) : 2;
    return n < 0 ? 0 : n > 2 ? 2 : n;
}

/* The display of an adapter name; no name means the primary display. */
static int display_of(const char *name)
{
    if (!name)
        return display_count() > 0 ? 0 : -1;
    for (int i = 0; i < display_count(); i++) {
        char adapter[32];
        snprintf(adapter, sizeof adapter, "\\\\.\\DISPLAY%d", i + 1);
        if (strcmp(name, adapter) == 0)
            return i;
    }
    return -1;
}

int EnumDisplayDevices(const char *device, unsigned int index, DISPLAY_DEVICEA *info, unsigned int flags)
{
    int display = device ? display_of(device) : (int)index;
    if (display < 0 || display >= display_count() || (device && index > 0))
        return 0;
    memset((char *)info + sizeof(int), 0, sizeof *info - sizeof(int));
    if (device) {
        snprintf(info->DeviceName, sizeof info->DeviceName, "%s\\Monitor0", device);
        snprintf(info->DeviceString, sizeof info->DeviceString, "%s", monitor_names[display]);
        snprintf(info->DeviceID, sizeof info->DeviceID, "MONITOR\\STANDIN%d", display + 1);
        info->StateFlags = 0x1 | 0x2;
    } else {
        snprintf(info->DeviceName, sizeof info->DeviceName, "\\\\.\\DISPLAY%d", display + 1);
        snprintf(info->DeviceString, sizeof info->DeviceString, "Stand-in Graphics");
        snprintf(info->DeviceID, sizeof info->DeviceID, "PCI\\VEN_0000&DEV_0000");
        snprintf(info->DeviceKey, sizeof info->DeviceKey, "\\Registry\\Machine\\System\\CurrentControlSet\\Control\\Video\\{0}\\%04d", display);
        info->StateFlags = 0x1 | (display == 0 ? 0x4 : 0);
    }
    return 1;
}

static void fill_mode(DEVMODEA *mode, int display, Mode values, unsigned int orientation)
{
    snprintf(mode->dmDeviceName, sizeof mode->dmDeviceName, "Stand-in Graphics");
    mode->dmFields = DM_DISPLAYORIENTATION | DM_BITSPERPEL | DM_PELSWIDTH | DM_PELSHEIGHT | DM_DISPLAYFLAGS | DM_DISPLAYFREQUENCY;
    mode->dmPositionX = display == 0 ? 0 : (int)display_current[0].width;
    mode->dmDisplayOrientation = orientation;
    mode->dmBitsPerPel = values.bits;
    mode->dmPelsWidth = orientation % 2 ? values.height : values.width;
    mode->dmPelsHeight = orientation % 2 ? values.width : values.height;
    mode->dmDisplayFrequency = values.frequency;
    mode->dmDisplayFlags = 0;
}

int EnumDisplaySettingsEx(const char *device, int index, DEVMODEA *mode, unsigned int flags)
{
    int display = display_of(device);
    if (display < 0 || index < ENUM_CURRENT_SETTINGS - 1 || index >= 6 || (index >= 0 && display_modes[display][index].width == 0)) {
        errno = 2;
        return 0;
    }
    if (index < 0)
        fill_mode(mode, display, display_current[display], display_orientation[display]);
    else
        fill_mode(mode, display, display_modes[display][index], 0);
    return 1;
}

int EnumDisplaySettings(const char *device, int index, DEVMODEA *mode)
{
    return EnumDisplaySettingsEx(device, index, mode, 0);
}

/* Takes the fields that dmFields names; without a frequency it keeps the current one where the
 * new size has it, else the highest one there. */
int ChangeDisplaySettingsEx(const char *device, DEVMODEA *mode, void *hwnd, unsigned int flags, void *lParam)
{
    int display = display_of(device);
    if (display < 0 || !mode)
        return DISP_CHANGE_BADPARAM;
    Mode wanted = display_current[display];
    unsigned int orientation = mode->dmFields & DM_DISPLAYORIENTATION ? mode->dmDisplayOrientation : display_orientation[display];
    if (orientation > 3)
        return DISP_CHANGE_BADMODE;
    if (mode->dmFields & DM_PELSWIDTH)
        wanted.width = orientation % 2 ? mode->dmPelsHeight : mode->dmPelsWidth;
    if (mode->dmFields & DM_PELSHEIGHT)
        wanted.height = orientation % 2 ? mode->dmPelsWidth : mode->dmPelsHeight;
    if (mode->dmFields & DM_BITSPERPEL)
        wanted.bits = mode->dmBitsPerPel;
    if (mode->dmFields & DM_DISPLAYFREQUENCY)
        wanted.frequency = mode->dmDisplayFrequency;
    const Mode *best = NULL;
    for (int i = 0; i < 6; i++) {
        const Mode *m = &display_modes[display][i];
        if (m->width != wanted.width || m->height != wanted.height || m->bits != wanted.bits)
            continue;
        if (m->frequency == wanted.frequency || (!(mode->dmFields & DM_DISPLAYFREQUENCY) && (!best || m->frequency > best->frequency)))
            best = m;
        if (m->frequency == wanted.frequency)
            break;
    }
    if (!best)
        return DISP_CHANGE_BADMODE;
    display_current[display] = *best;
    display_orientation[display] = orientation;
    return 0;
}

/* Windows */
static char window_titles[16][128];

void *FindWindow(const char *className, const char *title)
{
    const char *list = getenv("STUB_WINDOWS");
    int index = 0;
    while (list && *list && title && index < 16) {
        size_t length = strcspn(list, ";");
        if (strlen(title) == length && strncmp(list, title, length) == 0) {
            snprintf(window_titles[index], sizeof window_titles[index], "%s", title);
            return (void *)(long)(0x7000 + index);
        }
        list += length + (list[length] == ';');
        index++;
    }
    return NULL;
}

int PostMessage(void *window, int message, intptr_t wParam, intptr_t lParam)
{
    long index = (long)window - 0x7000;
    const char *log = getenv("STUB_MESSAGE_LOG");
    if (index < 0 || index >= 16 || !window_titles[index][0])
        return 0;
    FILE *file = log ? fopen(log, "a") : NULL;
    if (file) {
        fprintf(file, "%s %d %ld %ld\n", window_titles[index], message, (long)(int)wParam, (long)(int)lParam);
        fclose(file);
    }
    return 1;
}
