/*
 * Plain record pairing a numeric ID with an OLED care event type and a timestamp.
 */
using System;
using System.Windows.Forms;
using MonitorMicroKeyDetector.OLEDCare;
using MonitorMicroKeyDetector.Helper;
using OLEDCareLibrary;

namespace MonitorMicroKeyDetector.OLEDCare
{
    public class DeviceInfo
    {
        public int ID;
        public OLEDCareEventType Type;
        public DateTime Time;
    } 
}
