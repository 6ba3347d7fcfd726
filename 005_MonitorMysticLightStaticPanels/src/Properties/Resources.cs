using System.Drawing;

namespace MonitorMysticLight.Properties
{
    /// <summary>
    /// The tray icon, embedded from Resource/mystic_light.ico.
    /// </summary>
    internal class Resources
    {
        internal static Icon mystic_light
        {
            get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("MonitorMysticLight.Resource.mystic_light.ico")); }
        }
    }
}
