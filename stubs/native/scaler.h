/* Stand-in for a monitor's scaler and its flash, shared by the C files of the vendor ISP DLLs
 * (MSIISPDll*.c, PELRAVELMysticDll*.c). The scaler count is that of monitor.h. The flash of
 * scaler N is kept in the file STUB_SCALER_FLASH (with ".N" after it for N > 0), so that a run
 * shows which firmware bytes reached it; the EDID of port P is kept beside it in "<flash>.edidP".
 * A firmware file holds 55 AA 66 99 "UART" then its model index, version and revision bytes,
 * and 55 AA 66 99 "PANEL" then the length and the characters of its panel name. A file that
 * defines ISP_EXPORTS before including this one also exports the ISP calls that those DLLs share,
 * OpenFWFile among them. */
#ifndef STUB_SCALER_H
#define STUB_SCALER_H
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "monitor.h"

typedef struct {
    unsigned char En, ID1, ID2, ID3, FE2P, ByteWrite, SE_Code, BE32K_Code, BE64K_Code, CE_Code;
    unsigned int Page;
    unsigned short SE_Time, BE32K_TimeOut, BE64K_TimeOut;
    unsigned int CE_Time;
    unsigned char Name[46];
} Flash_Def;

enum { IDLE, ISP, UNPROTECTED, ERASED };
static int scaler_state[2];
static unsigned int opened_size;

static int scaler_valid(int index)
{
    return index >= 0 && index < stub_monitor_count();
}

static void scaler_path(int index, const char *suffix, char *path, size_t size)
{
    const char *flash = getenv("STUB_SCALER_FLASH");
    if (index > 0)
        snprintf(path, size, "%s.%d%s", flash ? flash : "", index, suffix);
    else
        snprintf(path, size, "%s%s", flash ? flash : "", suffix);
}

static int scaler_write(int index, const char *suffix, const unsigned char *data, unsigned int size)
{
    char path[4096];
    if (!getenv("STUB_SCALER_FLASH"))
        return 1;
    scaler_path(index, suffix, path, sizeof path);
    FILE *file = fopen(path, "wb");
    if (!file)
        return 0;
    size_t written = fwrite(data, 1, size, file);
    fclose(file);
    return written == size;
}

static int scaler_enable_isp(int index, unsigned short *mcuId, Flash_Def *flash)
{
    if (!scaler_valid(index))
        return 0;
    scaler_state[index] = ISP;
    if (mcuId)
        *mcuId = 0x6850;
    if (flash) {
        memset(flash, 0, sizeof *flash);
        flash->En = 1;
        flash->ID1 = 0xEF;
        flash->ID2 = 0x40;
        flash->ID3 = 0x16;
        flash->Page = opened_size;
        strcpy((char *)flash->Name, "STAND-IN FLASH");
    }
    return 1;
}

static int scaler_disable_isp(int index)
{
    if (!scaler_valid(index) || scaler_state[index] == IDLE)
        return 0;
    scaler_state[index] = IDLE;
    return 1;
}

static int scaler_unprotect(int index, const unsigned char *data)
{
    if (!scaler_valid(index) || scaler_state[index] != ISP || !data)
        return 0;
    scaler_state[index] = UNPROTECTED;
    return 1;
}

static int scaler_erase(int index)
{
    if (!scaler_valid(index) || scaler_state[index] != UNPROTECTED)
        return 0;
    scaler_state[index] = ERASED;
    return scaler_write(index, "", (const unsigned char *)"", 0);
}

/* Records the size of the firmware that reaches the DLL in the flash information (Page). */
static int scaler_program(int index, Flash_Def *flash, const unsigned char *data, unsigned int size, int needsErase)
{
    if (!scaler_valid(index) || !data || size == 0 || scaler_state[index] != (needsErase ? ERASED : ISP))
        return 0;
    scaler_state[index] = ISP;
    opened_size = flash->Page = size;
    return scaler_write(index, "", data, size);
}

static const unsigned char *file_marker(const unsigned char *data, unsigned int size, const char *name)
{
    static const unsigned char head[] = { 0x55, 0xAA, 0x66, 0x99 };
    size_t len = strlen(name);
    for (unsigned int i = 0; data && i + 4 + len < size; i++)
        if (memcmp(data + i, head, 4) == 0 && memcmp(data + i + 4, name, len) == 0)
            return data + i + 4 + len;
    return NULL;
}

/* The UART block's model index, version and revision (which = 0, 1, 2). */
static int file_uart_byte(const unsigned char *data, unsigned int size, int which, unsigned char *value)
{
    const unsigned char *uart = file_marker(data, size, "UART");
    if (!uart || uart + which >= data + size)
        return 0;
    *value = uart[which];
    return 1;
}

static int file_panel_name(const unsigned char *data, unsigned int size, char *name, size_t capacity)
{
    const unsigned char *panel = file_marker(data, size, "PANEL");
    if (!panel || panel + 1 + panel[0] > data + size || panel[0] >= capacity)
        return 0;
    memcpy(name, panel + 1, panel[0]);
    name[panel[0]] = 0;
    return 1;
}

#ifdef ISP_EXPORTS
/* The ISP calls that the vendor's ISP DLLs have in common. */
int _Initial(int index) { return scaler_valid(index); }

int _Release(int index) { return 1; }

int _GetICNumber(int *number)
{
    *number = stub_monitor_count();
    return 1;
}

int _SetInterface(int index, unsigned char *used, unsigned char target)
{
    *used = target;
    return scaler_valid(index);
}

int _EnableISP(void **hWnd, int index, unsigned short *mcuId, Flash_Def *flash, int backUpEDID,
               unsigned char *backupSelection, int exportEDID, unsigned char setting)
{
    return scaler_enable_isp(index, mcuId, flash);
}

int _DisableISP(void **hWnd, int index, int backUpEDID, unsigned char *backupSelection, unsigned int delay)
{
    return scaler_disable_isp(index);
}

int _EEPROM_WP(void **hWnd, int index, int enable, Flash_Def *flash, const unsigned char *data, unsigned short *mcuId)
{
    return scaler_unprotect(index, data);
}

int _ScalerErase(int index, unsigned short *mcuId, Flash_Def *flash, int dualFw)
{
    return scaler_erase(index);
}
#endif

/* Reads a firmware file into memory that the caller keeps; sets its size. */
static unsigned char *file_read(const char *path, unsigned int *size)
{
    FILE *file = fopen(path, "rb");
    if (!file)
        return NULL;
    fseek(file, 0, SEEK_END);
    long length = ftell(file);
    fseek(file, 0, SEEK_SET);
    unsigned char *data = length > 0 ? malloc(length) : NULL;
    if (data && fread(data, 1, length, file) != (size_t)length) {
        free(data);
        data = NULL;
    }
    fclose(file);
    *size = data ? (unsigned int)length : 0;
    return data;
}

#ifdef ISP_EXPORTS
/* Reads a firmware file of the model given and records its size; a file of another model gives
 * NULL. The buffer stays with the DLL, as the caller never frees it. */
unsigned char *OpenFWFile(const char *path, unsigned char model, unsigned int *size)
{
    unsigned char fileModel;
    unsigned char *data = file_read(path, size);
    if (data && (!file_uart_byte(data, *size, 0, &fileModel) || fileModel != model)) {
        free(data);
        data = NULL;
        *size = 0;
    }
    opened_size = *size;
    return data;
}
#endif
#endif
