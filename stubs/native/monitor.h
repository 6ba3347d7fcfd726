/* Stand-in for a gaming monitor on USB HID, shared by setupapi.c (which lists it) and kernel32.c
 * (which opens it and answers its OSD frames). STUB_MONITOR_COUNT gives how many monitors are
 * plugged in: 0, 1 (the default) or 2. */
#ifndef STUB_MONITOR_H
#define STUB_MONITOR_H
#include <stdlib.h>

static const char *stub_monitor_paths[] = {
    "\\\\?\\hid#vid_1462&pid_3fa4&mi_00#7&1a2b3c4d&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}",
    "\\\\?\\hid#vid_0416&pid_5020&mi_00#7&5e6f7a8b&0&0000#{4d1e55b2-f16f-11cf-88cb-001111000030}",
};

static int stub_monitor_count(void)
{
    const char *count = getenv("STUB_MONITOR_COUNT");
    int n = count ? atoi(count) : 1;
    return n < 0 ? 0 : n > 2 ? 2 : n;
}
#endif
