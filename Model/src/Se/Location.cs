/*
 * Plain mutable ILocation that geocoding results are copied into; it only stores values and
 * computes nothing, not even Distance.
 */
using Model.Interfaces;

namespace Model.Se
{
    /// <summary>
    /// A geocoding result.
    /// </summary>
    public class Location : ILocation
    {
        public string Street { get; set; }
        public string Zip { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public bool GpsResolved { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Distance { get; set; }
    }
}
