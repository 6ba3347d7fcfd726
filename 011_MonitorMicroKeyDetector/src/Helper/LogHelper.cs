namespace MonitorMicroKeyDetector.Helper
{
    internal class LogHelper
    {
        /// <summary>
        /// Output Log to Text.
        /// </summary>
        public static void ConsoleLog(string logMessage)
        {
            System.Diagnostics.Debug.WriteLine(logMessage);
        }
    }
}
