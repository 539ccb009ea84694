/*
 * Asks the device for a single position at medium accuracy, waiting up to 20 seconds. Any
 * exception, including a timeout, is swallowed and reported as null.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Essentials;

namespace Model.WCF.Services
{
    public class LocateService : ILocateService
    {
        public async static Task<Location> GetCurrentPosition()
        {
            Location position = null;
            try
            {
                position = await Geolocation.GetLocationAsync(new GeolocationRequest
                {
                    DesiredAccuracy = GeolocationAccuracy.Medium,
                    Timeout = TimeSpan.FromMilliseconds(20000)
                });
            }
            catch (Exception)
            {
            }

            if (position == null)
                return null;

            return position;
        }

        /// <summary>
        /// Instance wrapper around the static method, so the service can be resolved through
        /// ILocateService.
        /// </summary>
        public async Task<Location> GetCurrentLocation()
        {
            return await GetCurrentPosition();
        }
    }
}
