/* Stand-in for the vendor's ISP DLL MSIISPDll_MTK: the calls of MSIISPDll, as 007's
 * Nuvoton_AIData makes them, and the MediaTek ISP that 007's MediaTek calls (enable, program
 * without a separate erase, exit), with the firmware file's model, version and panel name. */
#include "MSIISPDll.c"

int _EnableMTKISP(void **hWnd, int index, unsigned short *mcuId, Flash_Def *flash, int backUp,
                  unsigned char *backupSelection, int exportBackup, unsigned short i2cFrequency)
{
    return scaler_enable_isp(index, mcuId, flash);
}

int _ProgramMTKISP(void **hWnd, int index, unsigned short *mcuId, Flash_Def *flash, const unsigned char *data,
                   unsigned int size, int backUp, unsigned char *backupSelection, unsigned char *actionSelection)
{
    return scaler_program(index, flash, data, size, 0);
}

int _ExitMTKISP(void **hWnd, int index, unsigned int delay)
{
    return scaler_disable_isp(index);
}

int _GetScalerFilePanelName(const unsigned char *data, unsigned int size, unsigned char hw, char *name, unsigned char *revision)
{
    *revision = 0;
    return file_panel_name(data, size, name, 0x100);
}

int _CheckAIData(const unsigned char *data, unsigned int size)
{
    return file_marker(data, size, "UART") != NULL;
}
