/*
 * Bundles an OLED care event type, an integer result and the popup window showing that event into
 * one settable record.
 */
using System;

namespace OSDPopupHandler
{
    public class PopupInfo
    {
        public OLEDCareLibrary.OLEDCareEventType Type { get; set; }
        public int Result { get; set; }
        public OSDPopupWindow PopupWindow { get; set; }

        public PopupInfo(OLEDCareLibrary.OLEDCareEventType type, int result, OSDPopupWindow popupWindow)
        {
            Type = type;
            Result = result;
            PopupWindow = popupWindow;
        }
    }


}
