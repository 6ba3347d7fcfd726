/*
 * Thin static wrappers around the Win32 SystemParametersInfo and GetDoubleClickTime calls that
 * read and change pointer speed, wheel scroll lines and double-click time. Setters pass both
 * update flags, so each change is saved to the user profile and broadcast to other windows.
 * Getters pass no flags and return the value written into a local. Double-click time is exposed on
 * an inverted scale based on 1100, both when setting and when reading.
 */
using System;
using System.Runtime.InteropServices;

namespace GamingOSDLiteLibrary.Mouse.APIs
{
    public class MouseUnit
    {
        public const Int32 WM_SETTINGCHANGE = 0x1a;

        public const Int32 SPI_SETMOUSECLICKLOCK = 0x101f;
        public const UInt32 SPI_SETMOUSESPEED = 0x0071;
        const UInt32 SPI_GETMOUSESPEED = 0x0070;
        const UInt32 SPI_GETWHEELSCROLLLINE = 0x0068;
        public const UInt32 SPI_SETWHEELSCROLLLINE = 0x0069;
        public const UInt32 SPI_SETDOUBLECLICKTIME = 0x0020;

        const int SPIF_SENDWININCHANGE = 0x02;
        const int SPIF_UPDATEINFILE = 0x01;
        const int SPIF_Change = SPIF_UPDATEINFILE | SPIF_SENDWININCHANGE;

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
        static extern bool SystemParameterInfo(
       UInt32 uiAction,
        UInt32 uiParam,
        UInt32 pvParam,
        UInt32 fWinIni);

        /// <summary>
        /// The by-ref overload lets the get actions write their result into pvParam. The by-value
        /// overload serves the set actions.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
        static extern bool SystemParameterInfo(
        UInt32 uiAction,
        UInt32 uiParam,
        ref UInt32 pvParam,
        UInt32 fWinIni);

        [DllImport("user32.dll", EntryPoint = "GetDoubleClickTime")]
        static extern int GetDoubleClickTime();

        public static void SetMouseDoubleClickTime(UInt32 clickTime)
        {
            // Inverts the caller's value: a request of 600 stores 1100 - 600 = 500 ms.
            SystemParameterInfo(SPI_SETDOUBLECLICKTIME, 1100 - clickTime, 0, SPIF_Change);
        }

        public static void SetMouseMoveSpeed(UInt32 speed)
        {
            // Speed travels in pvParam, while the wheel setter below passes its value in uiParam.
            SystemParameterInfo(SPI_SETMOUSESPEED, 0, speed, SPIF_Change);
        }

        public static void SetMouseWheelScrollingNumber(UInt32 wheelValue)
        {
            SystemParameterInfo(SPI_SETWHEELSCROLLLINE, wheelValue, 0, SPIF_Change);
        }

        public static int GetMouseDoubleClickTime()
        {
            // Reverses the setter's mapping, so a stored 500 ms reads back as 600.
            return 1100 - GetDoubleClickTime();
        }

        public static int GetMouseWheelSpeed()
        {
            UInt32 timeInterval = 0;
            // The call's success result is not checked; the caller gets whatever the local holds
            // afterwards, starting from 0.
            SystemParameterInfo(SPI_GETWHEELSCROLLLINE, 0, ref timeInterval, 0);
            return (int)timeInterval;
        }

        public static int GetMouseMoveSpeed()
        {
            UInt32 timeInterval = 0;
            SystemParameterInfo(SPI_GETMOUSESPEED, 0, ref timeInterval, 0);
            return (int)timeInterval;
        }
    }
}
