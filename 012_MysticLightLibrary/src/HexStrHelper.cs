using System.Windows.Media;

namespace MysticLightLibrary
{
    /// <summary>
    /// Colours as the registry keeps them: the "#AARRGGBB" text of Color.ToString().
    /// </summary>
    public static class HexStrHelper
    {
        public static string ToHex(Color color)
        {
            return color.ToString();
        }

        public static bool ToColor(string hex, out Color color)
        {
            color = Colors.Transparent;
            try
            {
                color = (Color)ColorConverter.ConvertFromString(hex);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
