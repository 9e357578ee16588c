// Stand-in for Plugin.Geolocator (not served by the registry): the device's location service.
// The position comes from MOBILEAPP_POSITION ("latitude,longitude"); without it no position is
// available. An address is the nearest of a small list of places shipped here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Address
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string CountryName { get; set; }
        public string AdminArea { get; set; }
        public string SubAdminArea { get; set; }
        public string Locality { get; set; }
        public string SubLocality { get; set; }
        public string FeatureName { get; set; }
    }
}

namespace Plugin.Geolocator
{
    public class CrossGeolocator
    {
        public static CrossGeolocator Current { get; } = new CrossGeolocator();

        private static readonly Address[] Places =
        {
            new Address { Latitude = 41.0086, Longitude = 28.9802, CountryName = "Türkiye", AdminArea = "İstanbul", SubAdminArea = "Fatih", Locality = "İstanbul", SubLocality = "Sultanahmet", FeatureName = "Sultanahmet Meydanı" },
            new Address { Latitude = 41.0422, Longitude = 29.0083, CountryName = "Türkiye", AdminArea = "İstanbul", SubAdminArea = "Beşiktaş", Locality = "İstanbul", SubLocality = "Dikilitaş", FeatureName = "Barbaros Bulvarı" },
            new Address { Latitude = 39.9208, Longitude = 32.8541, CountryName = "Türkiye", AdminArea = "Ankara", SubAdminArea = "Çankaya", Locality = "Ankara", SubLocality = "Kızılay", FeatureName = "Atatürk Bulvarı" },
            new Address { Latitude = 38.4189, Longitude = 27.1287, CountryName = "Türkiye", AdminArea = "İzmir", SubAdminArea = "Konak", Locality = "İzmir", SubLocality = "Alsancak", FeatureName = "Kordon" },
            new Address { Latitude = 36.8841, Longitude = 30.7056, CountryName = "Türkiye", AdminArea = "Antalya", SubAdminArea = "Muratpaşa", Locality = "Antalya", SubLocality = "Kaleiçi", FeatureName = "Cumhuriyet Meydanı" }
        };

        public double DesiredAccuracy { get; set; }

        /// <summary>
        /// Both flags follow only MOBILEAPP_POSITION here, where the plugin asks the device's
        /// location hardware and settings.
        /// </summary>
        public bool IsGeolocationAvailable => DevicePosition() != null;

        public bool IsGeolocationEnabled => DevicePosition() != null;

        /// <summary>
        /// Timeout, token, heading and DesiredAccuracy are ignored, and with no position set the
        /// task gives null.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false) =>
            Task.FromResult(DevicePosition());

        /// <summary>
        /// Always one address, the nearest of Places by squared degree difference; mapKey is
        /// ignored, where the plugin asks the platform geocoder.
        /// </summary>
        public Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position, string mapKey = null) =>
            Task.FromResult<IEnumerable<Address>>(Places.OrderBy(p =>
                Math.Pow(p.Latitude - position.Latitude, 2) + Math.Pow(p.Longitude - position.Longitude, 2)).Take(1).ToList());

        private static Position DevicePosition()
        {
            var parts = Environment.GetEnvironmentVariable("MOBILEAPP_POSITION")?.Split(',');
            if (parts == null || parts.Length != 2) return null;
            return new Position
            {
                Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture)
            };
        }
    }
}
