/* Stand-in for the vendor's ISP DLL MSIISPDll, as 007's Nuvoton and Nuvoton_NT68500_I2C call it:
 * opens a firmware file of the model given, puts the scaler of scaler.h into ISP mode, takes it out,
 * unprotects, erases and programs its flash from a buffer, and backs up or writes the EDID of a port. */
#define ISP_EXPORTS
#include "scaler.h"

int _ScalerProgram(void **hWnd, int index, unsigned short *mcuId, Flash_Def *flash, const unsigned char *data,
                   int dualFw, int loadImage, unsigned int size)
{
    return scaler_program(index, flash, data, size, 1);
}

int _GetScalerFileFWVersion(const unsigned char *data, unsigned int size, unsigned char hw, unsigned char *version, unsigned char *revision)
{
    return file_uart_byte(data, size, 1, version) && file_uart_byte(data, size, 2, revision);
}

int _GetScalerFileModelIndex(const unsigned char *data, unsigned int size, unsigned char hw, unsigned char *model, unsigned char *revision)
{
    return file_uart_byte(data, size, 0, model) && file_uart_byte(data, size, 2, revision);
}

int _EDIDBackup(void **hWnd, int index, unsigned char *backupSelection, unsigned char setting)
{
    return scaler_valid(index) && scaler_state[index] == IDLE;
}

int _EDIDUpdate(void **hWnd, int index, int port, const unsigned char *edid, unsigned int size, unsigned char setting)
{
    char suffix[16];
    if (!scaler_valid(index) || scaler_state[index] != IDLE || !edid || size == 0)
        return 0;
    snprintf(suffix, sizeof suffix, ".edid%d", port);
    return scaler_write(index, suffix, edid, size);
}
