/*
 * Writes log lines to debug output, which only DEBUG builds emit.
 */
namespace MysticLightLibrary
{
    internal class LogHelper
    {
        public static void AppendLog(string logMessage)
        {
            System.Diagnostics.Debug.WriteLine(logMessage);
        }
    }
}
