/*
 * Reads the device's current geoposition once and formats its latitude and longitude as a
 * query-string fragment.
 */
using Windows.Devices.Geolocation;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace LocationLibrary
{
    public class Location
    {
        public async Task<string> GetCurrentLocation()
        {
            // Stays empty if locating throws, so callers get an empty string on failure.
            var result = string.Empty;
            try
            {
                var geoLocator = new Geolocator();

                var position = await geoLocator.GetGeopositionAsync();

                var geoPosition = position.Coordinate.Point.Position;

                // Invariant culture keeps the decimal separator a period, e.g.
                // lat=47.6&lon=-122.3.
                result = string.Format(CultureInfo.InvariantCulture, "lat={0}&lon={1}", geoPosition.Latitude, geoPosition.Longitude);
            }
            catch(Exception ex) { }
            return result;
        }
    }
}
