using System;
using System.Collections.Generic;

namespace OSDPopupHandler.Helper
{
    internal class LogHelper
    {
        static List<String> logList = new List<string>();
        static string logFold = ((Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)) + @"\" + "PELRAVEL");
        /// <summary>
        /// Output message for for debuging.
        /// </summary>
        public const int DebugMessage = 5713;

        /// <summary>
        /// Output Log to Text.
        /// </summary>
        /// <param name="logMessage">Please enter the input message.</param>
        public static void ConsoleLog(string logMessage)
        {

        }
        /// <summary>
        /// Output the specified message and exit the application.
        /// </summary>
        /// <param name="message">please enter the input message</param>
        public static void ExitLog(string message)
        {

        }

        public static void WriteLogList()
        {

        }
    }
}
