/* Stand-in for Windows' kernel32.dll, shared by every part: only the functions the parts call.
 * Errors: FormatMessage gives "System error N.".
 * Libraries: LoadLibrary("Name.dll") loads the stand-in libName.so that lies beside this library
 * and gives a small handle, as the parts keep it in an int; GetProcAddress and FreeLibrary use it.
 * Files: CreateFile opens the stand-in monitors of monitor.h by their HID path; WriteFile takes
 * one OSD frame (report ID 0 + the 11 bytes of CommandBytesFormat) and ReadFile gives the answer.
 * The monitor keeps every value written to it; a value never written reads as its start value:
 * model index STUB_MONITOR_MODEL (default 44), UART version STUB_MONITOR_UART (default 56),
 * EDID serial STUB_MONITOR_SN (default "SN001"), current mode STUB_MONITOR_MODE (two digits,
 * group then mode; default "00"), every other value 0. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <strings.h>
#include <stdlib.h>
#include <stdio.h>
#include <string.h>
#include "monitor.h"

#define FRAME 11
#define VALUE_START 5
#define VALUE_LEN 5
#define HANDLE_BASE 0x4d00

static struct { int written; char value[VALUE_LEN]; } monitor_values[2][16][64][16];
static unsigned char monitor_reply[2][FRAME + 1];
static int monitor_has_reply[2];

static int monitor_of(void *handle)
{
    long index = (long)handle - HANDLE_BASE;
    return index >= 0 && index < stub_monitor_count() ? (int)index : -1;
}

void *CreateFile(const char *name, unsigned int access, unsigned int share, void *security,
                 unsigned int disposition, unsigned int flags, void *templateFile)
{
    for (int i = 0; i < stub_monitor_count(); i++)
        if (name && strcmp(name, stub_monitor_paths[i]) == 0)
            return (void *)(long)(HANDLE_BASE + i);
    errno = 2; /* ERROR_FILE_NOT_FOUND */
    return (void *)-1L;
}

int CloseHandle(void *handle)
{
    return 1;
}

static void start_value(int item, int function, char *value)
{
    const char *text = NULL;
    char number[16];
    memset(value, '0', VALUE_LEN);
    if (item == 0 && function == 4)
        text = getenv("STUB_MONITOR_MODEL") ? getenv("STUB_MONITOR_MODEL") : "44";
    else if (item == 0 && function == 5)
        text = getenv("STUB_MONITOR_UART") ? getenv("STUB_MONITOR_UART") : "56";
    else if (item == 0 && function == 2)
        text = getenv("STUB_MONITOR_MODE") ? getenv("STUB_MONITOR_MODE") : "00";
    else if (item == 0 && function == 3) {
        text = getenv("STUB_MONITOR_SN") ? getenv("STUB_MONITOR_SN") : "SN001";
        memset(value, 0, VALUE_LEN);
    }
    if (!text)
        return;
    snprintf(number, sizeof number, "%s", text);
    size_t len = strlen(number) > VALUE_LEN ? VALUE_LEN : strlen(number);
    memcpy(value + VALUE_LEN - len, number, len);
}

int WriteFile(void *handle, const unsigned char *buffer, unsigned int length, unsigned int *written, void *overlapped)
{
    int m = monitor_of(handle);
    if (m < 0 || length != FRAME + 1) {
        errno = 6; /* ERROR_INVALID_HANDLE */
        return 0;
    }
    const unsigned char *frame = buffer + 1;
    int item = (frame[2] - '0') & 15, function = (frame[3] - '0') & 63, shift = (frame[4] - 0x30) & 15;
    if (frame[0] != 0x01 || frame[10] != 0x0D)
        return 0;
    if (!monitor_values[m][item][function][shift].written) {
        start_value(item, function, monitor_values[m][item][function][shift].value);
        monitor_values[m][item][function][shift].written = 1;
    }
    if (frame[1] == 'W') {
        for (int i = 0; i < VALUE_LEN; i++)
            monitor_values[m][item][function][shift].value[i] = frame[VALUE_START + i] ? frame[VALUE_START + i] : '0';
    }
    memcpy(monitor_reply[m], buffer, FRAME + 1);
    memcpy(monitor_reply[m] + 1 + VALUE_START, monitor_values[m][item][function][shift].value, VALUE_LEN);
    monitor_has_reply[m] = 1;
    *written = length;
    return 1;
}

int ReadFile(void *handle, unsigned char *buffer, unsigned int length, unsigned int *read, void *overlapped)
{
    int m = monitor_of(handle);
    if (m < 0 || !monitor_has_reply[m] || length < FRAME + 1) {
        errno = 6;
        return 0;
    }
    memcpy(buffer, monitor_reply[m], FRAME + 1);
    monitor_has_reply[m] = 0;
    *read = FRAME + 1;
    return 1;
}

int GetLastError(void)
{
    return errno;
}

static void *libraries[64];

int LoadLibrary(const char *name)
{
    Dl_info self;
    char path[4096], base[256];
    const char *file = name;
    for (const char *p = name; *p; p++)
        if (*p == '\\' || *p == '/')
            file = p + 1;
    snprintf(base, sizeof base, "%s", file);
    size_t len = strlen(base);
    if (len > 4 && strcasecmp(base + len - 4, ".dll") == 0)
        base[len - 4] = 0;
    if (!dladdr((void *)LoadLibrary, &self))
        return 0;
    snprintf(path, sizeof path, "%s", self.dli_fname);
    char *slash = strrchr(path, '/');
    snprintf(slash ? slash + 1 : path, sizeof path - (slash ? slash + 1 - path : 0), "lib%s.so", base);
    void *library = dlopen(path, RTLD_NOW);
    if (!library) {
        errno = 126; /* ERROR_MOD_NOT_FOUND */
        return 0;
    }
    for (int i = 0; i < 64; i++)
        if (!libraries[i]) {
            libraries[i] = library;
            return i + 1;
        }
    dlclose(library);
    return 0;
}

void *GetProcAddress(int module, const char *name)
{
    return module > 0 && module <= 64 && libraries[module - 1] ? dlsym(libraries[module - 1], name) : NULL;
}

int FreeLibrary(int module)
{
    if (module <= 0 || module > 64 || !libraries[module - 1])
        return 0;
    dlclose(libraries[module - 1]);
    libraries[module - 1] = NULL;
    return 1;
}

#define FORMAT_MESSAGE_ALLOCATE_BUFFER 0x00000100

/* Formats the text of a system error number. */
unsigned int FormatMessage(unsigned int flags, const void *source, unsigned int id, unsigned int language,
                           char **buffer, unsigned int size, void *arguments)
{
    char text[64];
    int length = snprintf(text, sizeof text, "System error %u.", id);
    if (flags & FORMAT_MESSAGE_ALLOCATE_BUFFER) {
        *buffer = strdup(text);
        return *buffer ? (unsigned int)length : 0;
    }
    if (size <= (unsigned int)length)
        return 0;
    memcpy(buffer, text, length + 1);
    return (unsigned int)length;
}
