using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Model.Tools;
using SOLRIFEN.WCF.Tools;

namespace Model.WCF.Services
{
    /// <summary>
    /// Google geocoding over its XML answers (Constants.GoogleGeocoderUri / GoogleReverseGeocoderUri); the setting
    /// SERVICES_BASE_URL points the requests at another host, as it does the services (WcfHelper).
    /// </summary>
    public static class GeoCoder
    {
        private static readonly HttpClient _client = new HttpClient();

        /// <summary>
        /// Calls back with the address components (type to long name), or null when the lookup failed.
        /// </summary>
        public static async void ReverseGeocodeAsync(string url, Action<Dictionary<string, string>> callback)
        {
            Dictionary<string, string> result = null;
            try
            {
                result = XDocument.Parse(await _client.GetStringAsync(WcfHelper.GetEndpointAddressFromElranexServiceName(url).Uri)).GetReverseGeocodeResultAsDictionary() as Dictionary<string, string>;
            }
            catch (Exception) { }
            callback(result);
        }

        /// <summary>
        /// Result is false when the address could not be resolved.
        /// </summary>
        public static async Task<LocationResult> Geocode(string url)
        {
            try
            {
                var values = XDocument.Parse(await _client.GetStringAsync(WcfHelper.GetEndpointAddressFromElranexServiceName(url).Uri)).GetGeocodeResultAsDictionary();
                if (values != null)
                    return new LocationResult
                    {
                        Latitude = double.Parse((string)values["lat"], CultureInfo.InvariantCulture),
                        Longitude = double.Parse((string)values["lng"], CultureInfo.InvariantCulture),
                        Result = true
                    };
            }
            catch (Exception) { }
            return new LocationResult { Result = false };
        }
    }
}
