/*
 * Turns a free-text query or a coordinate pair into a single ILocation by calling the Google
 * Geocoding web service. Both public lookups build a URL from one shared template and the API key,
 * fetch the JSON through GetRequest, and deserialize it into the response classes declared below.
 * They then map the first result's address components into a Location. A reply whose status is not
 * "OK", or whose first result has a latitude or longitude of exactly zero, yields null. The
 * constructor reads the key from app configuration once, when a value is set there.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Model.Interfaces;
using Model.Types;
using Newtonsoft.Json;
using Shell.PCL.Components;
using Model.Types.AppConfig;
using Model.Tools;

namespace Model.Se
{
	public class GoogleGeocodingService : IGeocodingService
    {
		private string GeocodeByTypeAPI
		{
			get
			{
				// Placeholders are the query parameter name, its value and the API key. Geocode
				// escapes the value; the reverse lookup passes its coordinates as is.
				return "https://maps.googleapis.com/maps/api/geocode/json?{0}={1}&key={2}";
			}
		}

		/// <summary>
		/// API key placed into every request URL; the constructor replaces this value with the
		/// configured key when one is set.
		/// </summary>
		private readonly string DEVAPIKEY = "YOUR_GOOGLE_MAPS_API_KEY";

		public GoogleGeocodingService()
		{
			// A missing, empty or whitespace-only config value leaves the initial key in place.
			var gkey = (string)AppConfig.GetConfigValue("GoogleMapsGeocodeAPIKey", ConfigKeyType.String, "");
			if (!gkey.IsNullOrWhiteSpace())
			{
				DEVAPIKEY = gkey;
			}
		}

		public async System.Threading.Tasks.Task<ILocation> Geocode(string query, string type)
		{
			// The type argument becomes the parameter name, so Geocode("Main St 1", "address")
			// sends address=Main%20St%201.
			var url = string.Format(GeocodeByTypeAPI, type, Uri.EscapeDataString(query), DEVAPIKEY);

			var result = JsonConvert.DeserializeObject<GeocodeAddressResult>(await GetRequest(url));

			// Any status other than "OK" falls through to the null return at the end.
			if (result?.status == "OK")
			{
				var firstResult = result?.results?.FirstOrDefault();
				var location = result?.results?.FirstOrDefault()?.geometry.location;

				// A first result with latitude or longitude exactly 0 counts as no match; for
				// example, lat 0 and lng 10 return null.
				if (location?.lat != 0 && location?.lng != 0)
				{
					var route = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("route"))?.long_name ?? "";
					var number = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("street_number"))?.long_name ?? "";
					// The route comes before the number: "Main St" and "12" give "Main St 12",
					// only "12" gives "12", and only "Main St" keeps a trailing space as "Main St
					// ".
					var street = (!string.IsNullOrEmpty(route) ? route + " " : "") + (!string.IsNullOrEmpty(number) ? number : "");

					// The postal code is the only field taken from short_name; all other fields
					// use long_name.
					var zipFull = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("postal_code"))?.short_name;
					var zip = (!string.IsNullOrEmpty(zipFull) ? zipFull : "");

					// City, state and country only match components that also carry the
					// "political" type.
					var cityFull = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("locality") && component.types.Contains("political"))?.long_name;
					var city = (!string.IsNullOrEmpty(cityFull) ? cityFull : "");

					var stateFull = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("administrative_area_level_1") && component.types.Contains("political"))?.long_name;
					var state = (!string.IsNullOrEmpty(stateFull) ? stateFull : "");

					// Unlike the other fields, country is not defaulted to an empty string and
					// stays null when no component matches.
					var countryFull = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("country") && component.types.Contains("political"))?.long_name;

					var geocoded = new Location
					{
						Latitude = location.lat,
						Longitude = location.lng,
						Street = street,
						Zip = zip,
						City = city,
						State = state,
						Country = countryFull
					};
					return geocoded;
				}
			}

			return null;
		}

		public async System.Threading.Tasks.Task<ILocation> ReverseGeocodeRestrictingType(double latitude, double longitude, string resultType)
		{
			// The invariant culture keeps a dot as the decimal separator, so the comma only
			// separates the pair. resultType is appended to the unescaped value, so 52.5, 13.4 and
			// "street_address" give latlng=52.5,13.4&result_type=street_address ahead of the key.
			var url = string.Format(GeocodeByTypeAPI, "latlng", latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + longitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + "&result_type=" + resultType, DEVAPIKEY);

			var result = JsonConvert.DeserializeObject<GeocodeAddressResult>(await GetRequest(url));

			if (result?.status == "OK")
			{
				var firstResult = result?.results?.FirstOrDefault();
				var location = result?.results?.FirstOrDefault()?.geometry.location;

				if (location?.lat != 0 && location?.lng != 0)
				{
					// From here the mapping matches Geocode, applied to the first result returned
					// for the coordinates.
					var route = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("route"))?.long_name ?? "";
					var number = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("street_number"))?.long_name ?? "";
					var street = (!string.IsNullOrEmpty(route) ? route + " " : "") + (!string.IsNullOrEmpty(number) ? number : "");

					var zipFull = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("postal_code"))?.short_name;
					var zip = (!string.IsNullOrEmpty(zipFull) ? zipFull : "");

					var cityFull = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("locality") && component.types.Contains("political"))?.long_name;
					var city = (!string.IsNullOrEmpty(cityFull) ? cityFull : "");

					var stateFull = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("administrative_area_level_1") && component.types.Contains("political"))?.long_name;
					var state = (!string.IsNullOrEmpty(stateFull) ? stateFull : "");

					var countryFull = firstResult?.address_components.FirstOrDefault(component => component.types.Contains("country") && component.types.Contains("political"))?.long_name;

					var geocoded = new Location
					{
						Latitude = location.lat,
						Longitude = location.lng,
						Street = street,
						Zip = zip,
						City = city,
						State = state,
						Country = countryFull
					};
					return geocoded;
				}
			}

			return null;
		}

		private async System.Threading.Tasks.Task<string> GetRequest(string url)
		{
			// A new HttpClient is created on every request and disposed after it. Non-success HTTP
			// statuses make GetStringAsync throw, so the exception reaches the caller instead of a null result.
			using var client = new System.Net.Http.HttpClient();
			return await client.GetStringAsync(url);
		}
	}

	/// <summary>
	/// The classes below mirror the JSON reply, and their lower-case property names match its keys
	/// so Newtonsoft.Json fills them by name. Here, types holds the category strings the service
	/// matches to pick route, postal code, city, state and country.
	/// </summary>
	public class AddressComponent
	{
		public string long_name
		{
			get;
			set;
		}
		public string short_name
		{
			get;
			set;
		}
		public List<string> types
		{
			get;
			set;
		}
	}

	public class LocationResult
	{
		public double lat
		{
			get;
			set;
		}
		public double lng
		{
			get;
			set;
		}
	}

	/// <summary>
	/// The viewport corners are deserialized but not read by the geocoding methods.
	/// </summary>
	public class Northeast
	{
		public double lat
		{
			get;
			set;
		}
		public double lng
		{
			get;
			set;
		}
	}

	public class Southwest
	{
		public double lat
		{
			get;
			set;
		}
		public double lng
		{
			get;
			set;
		}
	}

	public class Viewport
	{
		public Northeast northeast
		{
			get;
			set;
		}
		public Southwest southwest
		{
			get;
			set;
		}
	}

	public class Geometry
	{
		public LocationResult location
		{
			get;
			set;
		}
		public string location_type
		{
			get;
			set;
		}
		public Viewport viewport
		{
			get;
			set;
		}
	}

	public class Result
	{
		public List<AddressComponent> address_components
		{
			get;
			set;
		}
		public string formatted_address
		{
			get;
			set;
		}
		public Geometry geometry
		{
			get;
			set;
		}
		public string place_id
		{
			get;
			set;
		}
		public List<string> types
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Top-level reply; status is compared with "OK" before results are read.
	/// </summary>
	public class GeocodeAddressResult
	{
		public List<Result> results
		{
			get;
			set;
		}
		public string status
		{
			get;
			set;
		}
	}
}
