/* Stand-in for Windows' dwmapi.dll: window thumbnails. Every source window has the size that
 * STUB_WINDOW_SIZE gives ("WxH"; default 1920x1080). DwmStubGetThumbnailDestination is not
 * Windows': it gives back the destination rectangle last set on a thumbnail, so that a run can
 * show where the thumbnail went. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int x, y; } PSIZE;
typedef struct { int dwFlags; RECT rcDestination, rcSource; unsigned char opacity; int fVisible, fSourceClientAreaOnly; } DWM_THUMBNAIL_PROPERTIES;

#define S_OK 0
#define E_INVALIDARG ((int)0x80070057)
#define DWM_TNP_RECTDESTINATION 1

static struct { int used; void *source; RECT destination; } thumbnails[16];

static int thumbnail_of(void *thumb)
{
    long index = (long)thumb - 1;
    return index >= 0 && index < 16 && thumbnails[index].used ? (int)index : -1;
}

int DwmRegisterThumbnail(void *destination, void *source, void **thumb)
{
    if (!destination || !source)
        return E_INVALIDARG;
    for (int i = 0; i < 16; i++)
        if (!thumbnails[i].used) {
            memset(&thumbnails[i], 0, sizeof thumbnails[i]);
            thumbnails[i].used = 1;
            thumbnails[i].source = source;
            *thumb = (void *)(long)(i + 1);
            return S_OK;
        }
    return E_INVALIDARG;
}

int DwmUnregisterThumbnail(void *thumb)
{
    int t = thumbnail_of(thumb);
    if (t < 0)
        return E_INVALIDARG;
    thumbnails[t].used = 0;
    return S_OK;
}

int DwmQueryThumbnailSourceSize(void *thumb, PSIZE *size)
{
    const char *setting = getenv("STUB_WINDOW_SIZE");
    if (thumbnail_of(thumb) < 0)
        return E_INVALIDARG;
    size->x = 1920;
    size->y = 1080;
    if (setting)
        sscanf(setting, "%dx%d", &size->x, &size->y);
    return S_OK;
}

int DwmUpdateThumbnailProperties(void *thumb, const DWM_THUMBNAIL_PROPERTIES *properties)
{
    int t = thumbnail_of(thumb);
    if (t < 0)
        return E_INVALIDARG;
    if (properties->dwFlags & DWM_TNP_RECTDESTINATION)
        thumbnails[t].destination = properties->rcDestination;
    return S_OK;
}

int DwmStubGetThumbnailDestination(void *thumb, RECT *destination)
{
    int t = thumbnail_of(thumb);
    if (t < 0)
        return E_INVALIDARG;
    *destination = thumbnails[t].destination;
    return S_OK;
}
