/* Stand-in for Windows' gdi32.dll: only the calls that 012's ScreenColorExtractor makes to copy
 * the desktop into a bitmap. The desktop is the binary PPM picture (P6, maxval 255) that
 * STUB_DESKTOP names; without one it is empty. GetDeviceCaps gives its size; a DC that this file
 * did not create (user32.c's GetDC hands out the desktop's) is the desktop, and BitBlt with SRCCOPY
 * from it copies the picture into the bitmap selected into a memory DC; GetBitmapBits gives that
 * bitmap's 32-bit BGRA rows. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define HORZRES 8
#define VERTRES 10
#define DESKTOPVERTRES 117
#define DESKTOPHORZRES 118
#define SRCCOPY 0x00CC0020

typedef struct { int width, height; unsigned char *bits; } Bitmap;
typedef struct MemoryDC { Bitmap *selected; struct MemoryDC *next; } MemoryDC;

static MemoryDC *memory_dcs;

static int ppm_number(FILE *file)
{
    int c, value = 0;
    while ((c = fgetc(file)) == '#' || c == ' ' || c == '\t' || c == '\r' || c == '\n')
        if (c == '#')
            while ((c = fgetc(file)) != '\n' && c != EOF)
                ;
    for (; c >= '0' && c <= '9'; c = fgetc(file))
        value = value * 10 + c - '0';
    return value;
}

/* Opens the desktop picture and reads its size; the file then stands at its RGB pixels. */
static FILE *desktop_open(int *width, int *height)
{
    const char *path = getenv("STUB_DESKTOP");
    FILE *file = path ? fopen(path, "rb") : NULL;
    *width = *height = 0;
    if (file && fgetc(file) == 'P' && fgetc(file) == '6') {
        int w = ppm_number(file), h = ppm_number(file);
        if (w > 0 && h > 0 && ppm_number(file) == 255) {
            *width = w;
            *height = h;
            return file;
        }
    }
    if (file)
        fclose(file);
    return NULL;
}

/* The desktop's RGB pixels, which the caller frees, or NULL with a size of 0. */
static unsigned char *desktop_load(int *width, int *height)
{
    FILE *file = desktop_open(width, height);
    size_t count = (size_t)*width * *height;
    unsigned char *pixels = file ? malloc(count * 3) : NULL;
    if (file && (!pixels || fread(pixels, 3, count, file) != count)) {
        free(pixels);
        pixels = NULL;
        *width = *height = 0;
    }
    if (file)
        fclose(file);
    return pixels;
}

int GetDeviceCaps(void *hdc, int index)
{
    int width, height;
    FILE *file = desktop_open(&width, &height);
    if (file)
        fclose(file);
    switch (index) {
    case HORZRES: case DESKTOPHORZRES: return width;
    case VERTRES: case DESKTOPVERTRES: return height;
    }
    return 0;
}

void *CreateBitmap(int width, int height, unsigned int planes, unsigned int bitsPerPixel, const void *bits)
{
    Bitmap *bitmap = calloc(1, sizeof *bitmap);
    size_t size = width > 0 && height > 0 ? (size_t)width * height * 4 : 0;
    bitmap->width = size ? width : 0;
    bitmap->height = size ? height : 0;
    bitmap->bits = calloc(size ? size : 1, 1);
    if (bits && size)
        memcpy(bitmap->bits, bits, size);
    return bitmap;
}

void *CreateCompatibleDC(void *hdc)
{
    MemoryDC *dc = calloc(1, sizeof *dc);
    dc->next = memory_dcs;
    memory_dcs = dc;
    return dc;
}

static MemoryDC *memory_dc(void *hdc)
{
    MemoryDC *dc = memory_dcs;
    while (dc && dc != hdc)
        dc = dc->next;
    return dc;
}

void *SelectObject(void *hdc, void *object)
{
    MemoryDC *dc = memory_dc(hdc);
    Bitmap *old = dc ? dc->selected : NULL;
    if (dc)
        dc->selected = object;
    return old;
}

int DeleteObject(void *object)
{
    Bitmap *bitmap = object;
    if (!bitmap)
        return 0;
    free(bitmap->bits);
    free(bitmap);
    return 1;
}

int DeleteDC(void *hdc)
{
    MemoryDC **link = &memory_dcs;
    while (*link && *link != hdc)
        link = &(*link)->next;
    if (!*link)
        return 0;
    *link = ((MemoryDC *)hdc)->next;
    free(hdc);
    return 1;
}

int BitBlt(void *hdcDest, int xDest, int yDest, int width, int height, void *hdcSrc, int xSrc, int ySrc, unsigned int rop)
{
    MemoryDC *dest = memory_dc(hdcDest);
    int desktopWidth, desktopHeight;
    if (!dest || !dest->selected || memory_dc(hdcSrc) || rop != SRCCOPY)
        return 0;
    unsigned char *pixels = desktop_load(&desktopWidth, &desktopHeight);
    Bitmap *bitmap = dest->selected;
    for (int y = 0; y < height; y++)
        for (int x = 0; x < width; x++) {
            int dx = xDest + x, dy = yDest + y, sx = xSrc + x, sy = ySrc + y;
            if (dx < 0 || dy < 0 || dx >= bitmap->width || dy >= bitmap->height)
                continue;
            int inside = sx >= 0 && sy >= 0 && sx < desktopWidth && sy < desktopHeight;
            const unsigned char *from = inside ? pixels + ((size_t)sy * desktopWidth + sx) * 3 : (const unsigned char *)"\0\0";
            unsigned char *to = bitmap->bits + ((size_t)dy * bitmap->width + dx) * 4;
            to[0] = from[2];
            to[1] = from[1];
            to[2] = from[0];
            to[3] = 0;
        }
    free(pixels);
    return 1;
}

int GetBitmapBits(void *object, unsigned int size, void *bits)
{
    Bitmap *bitmap = object;
    size_t length = bitmap ? (size_t)bitmap->width * bitmap->height * 4 : 0;
    if (length > size)
        length = size;
    if (length)
        memcpy(bits, bitmap->bits, length);
    return (int)length;
}
