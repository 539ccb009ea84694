using SQLite;

namespace Model.Types
{
    /// <summary>
    /// A cached geocoding answer, keyed by the request URL that produced it.
    /// </summary>
    public class LocationHolder
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string RequestString { get; set; }
        public string Country { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
        public string Zip { get; set; }
        public string State { get; set; }
    }
}
