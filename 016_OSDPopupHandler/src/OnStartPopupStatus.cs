/*
 * Startup popup request, filled from the command line by App.
 */
using System;

namespace OSDPopupHandler
{
    public class OnStartPopupStatus
    {
        public static int Count = -1;
        public static int Type = 0;
    }
}
