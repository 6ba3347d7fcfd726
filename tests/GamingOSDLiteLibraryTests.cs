/*
 * Tests mouse settings and their periodic update event, DWM thumbnail placement, display
 * enumeration, mode changes and rotation, and the DPI scale kept in the registry. DisplayManager's
 * setters return null on success and the system's message text on failure, and the tests read the
 * resulting mode back through GetDisplaySettings or GetCurrentSettings. Because the displays keep
 * their modes for the whole process, several tests put back what they changed, such as 32 bits per
 * pixel or orientation 0.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using GamingOSDLiteLibrary.Display;
using GamingOSDLiteLibrary.DWM;
using GamingOSDLiteLibrary.Helper;
using GamingOSDLiteLibrary.Mouse;
using Xunit;

// The stand-in displays of stubs/native/user32.c keep what is set for the whole process.
[Collection("Stand-in displays")]
public class GamingOSDLiteLibraryTests
{
    /// <summary>
    /// Entries of GetDisplayFriendNameList join a friendly name and a device name with " | ", and
    /// DisplayManager takes the whole entry as a display's name.
    /// </summary>
    private const string Main = "MSI MAG274QRF | \\\\.\\DISPLAY1";
    private const string Second = "MSI PRO MP241X | \\\\.\\DISPLAY2";

    /// <summary>
    /// Laid out in field order to receive the destination rectangle as four ints.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct Rect { public int Left, Top, Right, Bottom; }

    /// <summary>
    /// Returns 0 and the rectangle while a thumbnail is registered, non-zero once it is gone.
    /// </summary>
    [DllImport("dwmapi.dll")]
    private static extern int DwmStubGetThumbnailDestination(IntPtr thumb, out Rect destination);

    [Fact]
    public void MouseManager_SetsAndReadsSpeedWheelAndDoubleClickTime()
    {
        var mouse = new MouseManager();
        mouse.SetMoveSpeed(15);
        mouse.SetWheelScrollingNumber(5);
        mouse.SetDoubleClickTime(800);   // the setting is inverted around 1100: 300 ms are stored

        Assert.Equal(15, mouse.GetMoveSpeed());
        Assert.Equal(5, mouse.GetWheelScrollingNumber());
        Assert.Equal(800, mouse.GetDoubleClickTime());
        mouse.Close();
    }

    [Fact]
    public void MouseManager_TicksOnlyWhileStarted()
    {
        var mouse = new MouseManager();
        int ticks = 0;
        var ticked = new ManualResetEvent(false);
        // Interlocked because the event may arrive on another thread while the test reads the
        // count.
        mouse.OnUpdateMouseInfo += (s, e) => { Interlocked.Increment(ref ticks); ticked.Set(); };

        // No ticks may arrive before Start.
        Thread.Sleep(700);
        Assert.Equal(0, ticks);
        mouse.Start();
        Assert.True(ticked.WaitOne(2000));
        mouse.Stop();
        // The first wait lets a tick already under way land; the count must then stay put for 1100
        // ms more.
        Thread.Sleep(700);
        int stopped = ticks;
        Thread.Sleep(1100);
        Assert.Equal(stopped, ticks);
        mouse.Close();
    }

    [Fact]
    public void ThumbnailUtil_FitsTheSourceWindowIntoTheDestination()
    {
        // a 1920x1080 window into 400x300: the width fills, the height is cut to 225 around the middle
        ThumbnailUtil.Register((IntPtr)1, (IntPtr)2, 0, 0, 400, 300, 400, 300);
        // The handle sits in a private static field named "thumb", read by reflection, so renaming
        // that field breaks this test.
        IntPtr thumb = (IntPtr)typeof(ThumbnailUtil).GetField("thumb", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        Assert.Equal(0, DwmStubGetThumbnailDestination(thumb, out Rect destination));
        Assert.Equal(new[] { 0, 37, 400, 263 }, new[] { destination.Left, destination.Top, destination.Right, destination.Bottom });

        // into 800x300 the height fills and the width is centred: 533 wide
        ThumbnailUtil.Update(0, 0, 800, 300, 800, 300);
        DwmStubGetThumbnailDestination(thumb, out destination);
        // The height scale 300/1080 makes the 1920-wide source about 533.3 wide; (800 − 533.3) / 2
        // ≈ 133 and 133 + 533.3 ≈ 667.
        Assert.Equal(new[] { 133, 0, 667, 300 }, new[] { destination.Left, destination.Top, destination.Right, destination.Bottom });

        ThumbnailUtil.Unregister();
        // After Unregister the same handle no longer has a destination.
        Assert.NotEqual(0, DwmStubGetThumbnailDestination(thumb, out destination));
    }

    [Fact]
    public void DisplayManager_ListsTheDisplaysAndTheirModes()
    {
        Assert.Equal(new[] { Main, Second }, DisplayManager.GetDisplayFriendNameList());
        Assert.Equal(new[] { "1920 x 1080", "2560 x 1440" }, DisplayManager.GetDisplayResolution(Main));
        Assert.Equal(new[] { "1280 x 1024", "1920 x 1080" }, DisplayManager.GetDisplayResolution(Second));
        Assert.Equal(new[] { "16", "32" }, DisplayManager.GetDisplayBitCounts(Second));
        // Each refresh rate comes as a tuple whose Item1 is the rate text.
        Assert.Equal(new[] { "60", "75" }, DisplayManager.GetDisplayRefreshRate(Second).Select(r => r.Item1));
    }

    [Fact]
    public void DisplayManager_SetsResolutionRefreshRateAndBitCount()
    {
        // Success returns null; failure returns the system's message text, as the bit-count step
        // below shows.
        Assert.Null(DisplayManager.SetDisplayResolution(Second, "1280x1024"));
        Assert.Equal(1280u, DisplayManager.GetDisplaySettings(Second).dmPelsWidth);

        Assert.Null(DisplayManager.SetDisplayResolution(Second, "1920x1080"));
        Assert.Null(DisplayManager.SetDisplayRefreshrate(Second, "75", "0"));
        Assert.Equal(75u, DisplayManager.GetDisplaySettings(Second).dmDisplayFrequency);

        // 16 bits exist only at 60 Hz
        Assert.Equal("The graphics mode is not supported.", DisplayManager.SetBitCount(Second, 16));
        // 16 bits succeed only after dropping to 60 Hz, so the order of these steps matters.
        Assert.Null(DisplayManager.SetDisplayRefreshrate(Second, "60", "0"));
        Assert.Null(DisplayManager.SetBitCount(Second, 16));
        Assert.Equal(16u, DisplayManager.GetDisplaySettings(Second).dmBitsPerPel);
        // Back to 32 bits, since the mode persists into later tests.
        DisplayManager.SetBitCount(Second, 32);
    }

    [Fact]
    public void DisplayManager_RefusesAnUnknownFriendlyName()
    {
        // An unknown name gives the system's invalid-parameter text rather than an exception.
        Assert.Equal("An invalid parameter was passed in. This can include an invalid flag or combination of flags.",
            DisplayManager.SetDisplayResolution("No such monitor", "1920x1080"));
    }

    [Fact]
    public void DisplayManager_RotatesThenRestoresTheSavedMode()
    {
        // A known resolution is set first so the saved snapshot and the restored values can be
        // compared.
        Assert.Null(DisplayManager.SetDisplayResolution(Main, "1920x1080"));
        DisplayManager.SaveDisplaySetting();

        Assert.Null(DisplayManager.RotateDisplay(Main, DisplayManager.RotateMode.Portrait));
        var rotated = DisplayManager.GetDisplaySettings(Main);
        // Portrait swaps width and height and sets orientation 1.
        Assert.Equal(new uint[] { 1080, 1920, 1 }, new[] { rotated.dmPelsWidth, rotated.dmPelsHeight, rotated.dmDisplayOrientation });

        Assert.Null(DisplayManager.RestoreDisplaySetting());
        var restored = DisplayManager.GetDisplaySettings(Main);
        Assert.Equal(new uint[] { 1920, 1080, 0 }, new[] { restored.dmPelsWidth, restored.dmPelsHeight, restored.dmDisplayOrientation });
        Assert.Equal(DisplayManager.RotateMode.Landscape, DisplayManager.GetCurrentSettings().Orientation);
    }

    [Fact]
    public void DisplayManager_SetDisplaySettingsRotatesTheNamedDisplaysMode_AndFailsWithoutADisplay()
    {
        // The number is an orientation: 2 reads back as LandscapeFlipped through
        // GetCurrentSettings, which follows DISPLAY1, and 0 returns it to normal.
        Assert.True(DisplayManager.SetDisplaySettings("\\\\.\\DISPLAY1", 2));
        Assert.Equal(DisplayManager.RotateMode.LandscapeFlipped, DisplayManager.GetCurrentSettings().Orientation);
        Assert.True(DisplayManager.SetDisplaySettings("\\\\.\\DISPLAY1", 0));

        // the second display keeps its own 1920x1080, not the primary's 2560x1440
        Assert.True(DisplayManager.SetDisplaySettings("\\\\.\\DISPLAY2", 1));
        var rotated = DisplayManager.GetDisplaySettings(Second);
        Assert.Equal(new uint[] { 1080, 1920, 1 }, new[] { rotated.dmPelsWidth, rotated.dmPelsHeight, rotated.dmDisplayOrientation });
        Assert.True(DisplayManager.SetDisplaySettings("\\\\.\\DISPLAY2", 0));

        try
        {
            // With the count at 0, SetDisplaySettings returns false and GetCurrentSettings throws
            // instead of returning a mode.
            Environment.SetEnvironmentVariable("STUB_DISPLAY_COUNT", "0");
            Assert.False(DisplayManager.SetDisplaySettings("\\\\.\\DISPLAY1", 0));
            Assert.Equal("System error 2.", Assert.Throws<InvalidOperationException>(() => DisplayManager.GetCurrentSettings()).Message);
        }
        finally
        {
            // Cleared in finally so later tests see both displays again.
            Environment.SetEnvironmentVariable("STUB_DISPLAY_COUNT", null);
        }
    }

    [Fact]
    public void SetDPI_WritesTheScaleThatCheckDPIReadsBack()
    {
        // Seeding 144 first means a SetDPI(0) that wrote nothing would leave 144 behind, and
        // CheckDPI would not return 0.
        RegistryUnit.SetKeyValue(RegistryUnit.ControlPanelPath, RegistryUnit.DPIKey, 144);

        // the first SetDPI of the program writes even 0 (100 %)
        DisplayManager.SetDPI(0);
        Assert.Equal(0, DisplayManager.CheckDPI());

        DisplayManager.SetDPI(2);
        Assert.True(RegistryUnit.TryGetKeyValue(RegistryUnit.ControlPanelPath, RegistryUnit.DPIKey, out string value));
        // Scale 2 is stored as the text "144", and CheckDPI maps it back to 2.
        Assert.Equal("144", value);
        Assert.Equal(2, DisplayManager.CheckDPI());
    }
}
