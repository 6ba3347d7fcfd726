namespace GamingOSDLiteLibrary.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                    resourceManager = new ResourceManager("GamingOSDLiteLibrary.Properties.Resources", typeof(Resources).Assembly);
                return resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string InvalidOperation_Disp_Change_BadDualView => ResourceManager.GetString("InvalidOperation_Disp_Change_BadDualView", Culture);

        internal static string InvalidOperation_Disp_Change_BadParam => ResourceManager.GetString("InvalidOperation_Disp_Change_BadParam", Culture);

        internal static string InvalidOperation_Disp_Change_BadFlags => ResourceManager.GetString("InvalidOperation_Disp_Change_BadFlags", Culture);

        internal static string InvalidOperation_Disp_Change_NotUpdated => ResourceManager.GetString("InvalidOperation_Disp_Change_NotUpdated", Culture);

        internal static string InvalidOperation_Disp_Change_BadMode => ResourceManager.GetString("InvalidOperation_Disp_Change_BadMode", Culture);

        internal static string InvalidOperation_Disp_Change_Failed => ResourceManager.GetString("InvalidOperation_Disp_Change_Failed", Culture);

        internal static string InvalidOperation_Disp_Change_Restart => ResourceManager.GetString("InvalidOperation_Disp_Change_Restart", Culture);

        internal static string InvalidOperation_FatalError => ResourceManager.GetString("InvalidOperation_FatalError", Culture);
    }
}
