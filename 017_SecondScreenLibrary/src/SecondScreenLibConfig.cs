/*
 * Holds a window title constant; the private constructor blocks instances.
 */
namespace SecondScreenLibrary
{
    class SecondScreenLibConfig
    {
        private SecondScreenLibConfig() { }
        public const string APPLICATION_WINDOW_TITLE = "PELRAVELWindowExplorer";
    }
}
