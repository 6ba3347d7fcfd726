/* Stand-in for the vendor's ISP DLL MSIISPDll_NT68500, as 007's Nuvoton_NT68500 calls it: the
 * scaler of scaler.h, with the firmware file opened and checked by the DLL. */
#define ISP_EXPORTS
#include "scaler.h"

int _ScalerProgram(void **hWnd, int index, unsigned short *mcuId, Flash_Def *flash, const unsigned char *data, int dualFw)
{
    return scaler_program(index, flash, data, flash->Page, 1);
}

unsigned char CheckFileModelCorrect(const unsigned char *data, Flash_Def *flash, unsigned char model,
                                    const char *panelName, int checkPanelName, unsigned int size)
{
    unsigned char fileModel;
    char filePanel[256];
    if (!file_uart_byte(data, size, 0, &fileModel) || fileModel != model)
        return 0;
    if (checkPanelName && (!file_panel_name(data, size, filePanel, sizeof filePanel) || strcmp(filePanel, panelName) != 0))
        return 0;
    return 1;
}
