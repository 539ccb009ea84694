// Stand-in for Google's geocoding API (maps/api/geocode/xml; the app's GeoCoder reaches it through SERVICES_BASE_URL):
// answers a reverse lookup (latlng) from data/geocoding.json with the nearest place's address, as Google's XML.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StandIn.Servers.Services
{
    public sealed class GeocodingService
    {
        readonly List<Place> _places;

        public GeocodingService(ServerData data) => _places = data.Read<GeocodingData>("geocoding.json").Places;

        public string Answer(NameValueCollection query)
        {
            var at = (query["latlng"] ?? "").Split(',');
            Place place = null;
            // Only a reverse lookup from latlng is answered, and the key parameter is ignored.
            // Google geocodes an address too, and answers REQUEST_DENIED without a key. A missing
            // or malformed latlng gives ZERO_RESULTS here, where Google answers INVALID_REQUEST.
            if (at.Length == 2 && double.TryParse(at[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(at[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
                place = _places.Select(p => (p, km: Km(lat, lon, p.Lat, p.Lon))).Where(x => x.km <= 50).OrderBy(x => x.km).Select(x => x.p).FirstOrDefault();
            // This gives at most one result, the nearest place within 50 km, without a place_id.
            // Google returns several results for a reverse lookup, each with its own place_id.
            var response = new XElement("GeocodeResponse", new XElement("status", place == null ? "ZERO_RESULTS" : "OK"));
            if (place != null)
                response.Add(new XElement("result",
                    new XElement("type", "street_address"),
                    new XElement("formatted_address", $"{place.Street}, {place.Zip} {place.City}, {place.Country}"),
                    new[] { ("route", place.Street), ("postal_code", place.Zip), ("locality", place.City),
                        ("administrative_area_level_1", place.State), ("country", place.Country) }
                        .Select(c => new XElement("address_component", new XElement("long_name", c.Item2), new XElement("short_name", c.Item2), new XElement("type", c.Item1))),
                    new XElement("geometry", new XElement("location", new XElement("lat", place.Lat.ToString(CultureInfo.InvariantCulture)),
                        new XElement("lng", place.Lon.ToString(CultureInfo.InvariantCulture))))));
            return new XDocument(new XDeclaration("1.0", "UTF-8", null), response).ToString();
        }

        // Distance on the earth's surface (haversine).
        static double Km(double lat1, double lon1, double lat2, double lon2)
        {
            double R(double d) => d * Math.PI / 180;
            var a = Math.Pow(Math.Sin(R(lat2 - lat1) / 2), 2) + Math.Cos(R(lat1)) * Math.Cos(R(lat2)) * Math.Pow(Math.Sin(R(lon2 - lon1) / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(a));
        }

        sealed class GeocodingData
        {
            public List<Place> Places { get; set; }
        }

        sealed class Place
        {
            public double Lat { get; set; }
            public double Lon { get; set; }
            public string Street { get; set; }
            public string Zip { get; set; }
            public string City { get; set; }
            public string State { get; set; }
            public string Country { get; set; }
        }
    }
}
