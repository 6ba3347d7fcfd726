/*
 * Every DisplayManager call names the display by its friendly name. The set and restore calls give
 * a string back: null prints as done, and any other value is printed as it is. The mode is read
 * back after each change, so the output shows what actually took effect.
 */
using System;
using System.Linq;
using GamingOSDLiteLibrary.Display;

// Lists the displays and their modes, changes the first display's resolution and restores it.
class Program
{
    static void Main()
    {
        foreach (string display in DisplayManager.GetDisplayFriendNameList())
        {
            Console.WriteLine(display);
            Console.WriteLine("  resolutions:   " + string.Join(", ", DisplayManager.GetDisplayResolution(display)));
            // Each refresh rate comes as a tuple, and only its first item is printed.
            Console.WriteLine("  refresh rates: " + string.Join(", ", DisplayManager.GetDisplayRefreshRate(display).Select(r => r.Item1)));
            Console.WriteLine("  colour depths: " + string.Join(", ", DisplayManager.GetDisplayBitCounts(display)));
        }

        // First throws when no display is listed.
        string first = DisplayManager.GetDisplayFriendNameList().First();
        Console.WriteLine("Now:      " + Mode(first));
        Console.WriteLine("Set 1920x1080: " + (DisplayManager.SetDisplayResolution(first, "1920x1080") ?? "done"));
        Console.WriteLine("Now:      " + Mode(first));
        Console.WriteLine("Restore: " + (DisplayManager.RestoreDisplaySetting() ?? "done"));
        Console.WriteLine("Now:      " + Mode(first));
    }

    static string Mode(string display)
    {
        var mode = DisplayManager.GetDisplaySettings(display);
        // The field names are those of the Win32 DEVMODE structure: width, height, frequency and
        // bits per pixel.
        return $"{mode.dmPelsWidth} x {mode.dmPelsHeight}, {mode.dmDisplayFrequency} Hz, {mode.dmBitsPerPel} bit";
    }
}
