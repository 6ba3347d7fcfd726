/*
 * What the main window asks of every static colour panel: its firmware version, the direction its
 * gradients run in, how many gradient segments it draws, the UI scaling it lays out with, and the
 * logo-light switch and picker-closed events it forwards.
 */
using MysticLightLibrary.Command;
using System.Windows;

namespace MonitorMysticLight.StaticPanels
{
    public interface IStaticPanel
    {
        event RoutedEventHandler OnLogoLightSwitch;
        event RoutedEventHandler OnPopupClosed;

        NuvotonVer MysticVer { get; }
        GradientColorDirection ColorDirection { get; }
        int MaxmizeGradientCount { get; }
        double UIScaling { get; set; }
    }
}
