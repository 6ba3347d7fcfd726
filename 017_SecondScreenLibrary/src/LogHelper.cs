/*
 * Writes a message to the debug output only; release builds drop these calls.
 */
namespace SecondScreenLibrary
{
    class LogHelper
    {
        public static void Log(string logMessage)
        {
            System.Diagnostics.Debug.WriteLine(logMessage);
        }
    }
}
