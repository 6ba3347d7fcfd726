/*
 * Fetches the current location, blocks until it arrives, and writes any non-empty result to the
 * registry.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Win32;
using LocationLibrary;

namespace LocationTool
{
    class Program
    {
        static int Main(string[] args)
        {
            string loc = string.Empty;
            Location location = new Location();
            Task.Run(async () =>
            {
                loc = await location.GetCurrentLocation();
            }).Wait();

            // Exit code 1 means a location was stored, while an empty location or a failed write
            // gives 0.
            if (loc != string.Empty && RegistryUnit.SetKeyValue(loc))
            {
                return 1;
            }

            return 0;
        }
    }
}
