/*
 * Tests Location's position text and LocationTool.exe, which runs under mono as a child process
 * whose registry lives in a folder named by MONO_REGISTRY_PATH. STUB_GEOPOSITION supplies the
 * position: with it the text is "lat=…&lon=…", without it empty. The tool is expected to exit with
 * 1 only when it has stored the position, as the three data rows show.
 */
using System;
using System.Diagnostics;
using System.IO;
using LocationLibrary;
using Xunit;

public class LocationToolTests
{
    [Fact]
    public void Location_GivesThePositionOrNothing()
    {
        try
        {
            Environment.SetEnvironmentVariable("STUB_GEOPOSITION", "48.1,11.5");
            // Result blocks until the task completes.
            Assert.Equal("lat=48.1&lon=11.5", new Location().GetCurrentLocation().Result);

            Environment.SetEnvironmentVariable("STUB_GEOPOSITION", null);
            Assert.Equal(string.Empty, new Location().GetCurrentLocation().Result);
        }
        finally
        {
            Environment.SetEnvironmentVariable("STUB_GEOPOSITION", null);
        }
    }

    [Theory]
    [InlineData("48.1,11.5", true, 1)]
    [InlineData(null, true, 0)]
    [InlineData("48.1,11.5", false, 0)]   // the registry can't be written: nothing is stored
    public void LocationTool_StoresThePositionInTheMachineRegistry(string position, bool writable, int exitCode)
    {
        // The writable case names a folder that doesn't exist yet; the other names a file
        // GetTempFileName has just created, where no registry folder can be made.
        string registry = writable ? Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) : Path.GetTempFileName();
        var start = new ProcessStartInfo("mono", "LocationTool.exe") { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
        start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
        start.EnvironmentVariables["LANG"] = "de_DE.UTF-8";   // a comma culture must still write points
        // The child inherits this process's environment, so the variable is removed explicitly for
        // the no-position row.
        if (position == null)
            start.EnvironmentVariables.Remove("STUB_GEOPOSITION");
        else
            start.EnvironmentVariables["STUB_GEOPOSITION"] = position;

        using (var tool = Process.Start(start))
        {
            tool.WaitForExit();
            Assert.Equal(exitCode, tool.ExitCode);
        }

        // The stored value is checked inside the XML file, where & is written as &amp;.
        string values = Path.Combine(registry, "LocalMachine", "software", "pelravel", "gamingmonitor", "values.xml");
        if (position == null || !writable)
            Assert.False(File.Exists(values));
        else
            Assert.Contains("lat=48.1&amp;lon=11.5", File.ReadAllText(values));
    }
}
