using Android.Content;
using Shell.PCL.Helpers;
using Model.Interfaces;
using Xamarin.Forms.Platform.Android;

namespace Shell.Droid.PlatformVM {
	public class DistanceLocationManager : ILocationManager {
		public void StartLocationUpdates()
		{
		}

		public void StopLocationUpdates()
		{
		}

		/// <summary>
		/// Forwards only latitude, longitude and speed; with no handler subscribed the update is dropped.
		/// </summary>
		public void LocationUpadted(Xamarin.Essentials.Location position)
		{
			PositionUpdated?.Invoke(new Model.Interfaces.LocationUpdatedEventArgs(new Xamarin.Essentials.Location { Latitude = position.Latitude, Longitude = position.Longitude, Speed = position.Speed }));
		}

		public event LocationUpdatedEventArgs.PositionUpdated PositionUpdated;
	}
}
