/*
 * ILocation holds an address with coordinates. IGeocodingService turns a query into a location, or
 * coordinates back into an address of a chosen result type. ILocationManager reports positions to
 * subscribers between its start and stop calls, each report wrapped in LocationUpdatedEventArgs.
 */
using System;
using System.Threading.Tasks;

namespace Model.Interfaces
{
    /// <summary>
    /// An address with its coordinates.
    /// </summary>
    public interface ILocation
    {
        string Street { get; set; }
        string Zip { get; set; }
        string State { get; set; }
        string City { get; set; }
        string Country { get; set; }
        bool GpsResolved { get; set; }
        double Latitude { get; set; }
        double Longitude { get; set; }
        /// <summary>
        /// Kilometres from the current position.
        /// </summary>
        double Distance { get; set; }
    }

    public interface IGeocodingService
    {
        Task<ILocation> Geocode(string query, string type);
        Task<ILocation> ReverseGeocodeRestrictingType(double latitude, double longitude, string resultType);
    }

    public interface ILocationManager
    {
        void StartLocationUpdates();
        void StopLocationUpdates();
        /// <summary>
        /// Uses the nested delegate, so handlers get only the event args and no sender.
        /// </summary>
        event LocationUpdatedEventArgs.PositionUpdated PositionUpdated;
    }

    public class LocationUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Handler shape for PositionUpdated: it takes the args alone.
        /// </summary>
        public delegate void PositionUpdated(LocationUpdatedEventArgs e);

        public LocationUpdatedEventArgs(Xamarin.Essentials.Location location)
        {
            Location = location;
        }

        /// <summary>
        /// The Xamarin.Essentials position passed to the constructor.
        /// </summary>
        public Xamarin.Essentials.Location Location { get; }
    }
}
