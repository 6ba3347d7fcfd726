// Stand-in for Windows' location service (Windows.Devices.Geolocation), which no registry serves
// for net48: only the members that 003_LocationLibrary calls. The position comes from the setting
// STUB_GEOPOSITION ("latitude,longitude" in invariant numbers, e.g. "48.1,11.5"); with none, the
// request fails as the service's does when it gets no fix in time.
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Windows.Devices.Geolocation
{
    public sealed class Geolocator
    {
        public Task<Geoposition> GetGeopositionAsync()
        {
            return Task.Run(() =>
            {
                string setting = Environment.GetEnvironmentVariable("STUB_GEOPOSITION");
                string[] parts = (setting ?? string.Empty).Split(',');
                if (parts.Length != 2)
                    throw new TimeoutException("This operation returned because the timeout period expired.");

                return new Geoposition(new BasicGeoposition
                {
                    Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                    Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture)
                });
            });
        }
    }

    public sealed class Geoposition
    {
        internal Geoposition(BasicGeoposition position)
        {
            Coordinate = new Geocoordinate { Point = new Geopoint { Position = position } };
        }

        public Geocoordinate Coordinate { get; }
    }

    public sealed class Geocoordinate
    {
        public Geopoint Point { get; internal set; }
    }

    public sealed class Geopoint
    {
        public BasicGeoposition Position { get; internal set; }
    }

    public struct BasicGeoposition
    {
        public double Latitude;
        public double Longitude;
    }
}
