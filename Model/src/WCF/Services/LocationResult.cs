/*
 * Carries one geocode outcome; coordinates are read only when Result is true.
 */
namespace Model.WCF.Services
{
    public class LocationResult
    {
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public bool Result { get; set; }

        public LocationResult()
        { }
    }
}
