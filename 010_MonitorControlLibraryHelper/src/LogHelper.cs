namespace MonitorControlLibrary.Helper
{
    public class LogHelper
    {
        static string textStore = string.Empty;
        public static void Log(string logMessage)
        {
        }


        public static void WriteFile()
        {

        }

    }
}
