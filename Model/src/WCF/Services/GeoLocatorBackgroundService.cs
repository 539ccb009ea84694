/*
 * Tracks the device position, turns it into address fields, and geocodes map items. Both kinds of
 * lookup are cached in the LocationHolder table of a local database, keyed by their request URI.
 * Start or OnAppResume resolves the database and locate service from ComponentsContainer.Context,
 * updates once at once, and then updates on a repeating timer until OnAppSleep lets the timer end.
 * Each update sets CurrentPosition, which raises OnCurrentPositionChanged, then clears the address
 * fields. It fills them from the cache or from reverse geocoding and raises
 * OnCurrentPositionCompleted. The database methods need OnAppResume to have run first, since db is
 * only assigned there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

using Shell.PCL.Components;

using Autofac;

using Xamarin.Essentials;
using Xamarin.Forms;

using SOLRIFEN.Model.Enums;
using SOLRIFEN;

using Model.Tools;
using Model.Types;

using PortableTools.MVVMHelpers;

using Model.Interfaces;
using Model.Databases;

namespace Model.WCF.Services
{
    public class GeoLocatorBackgroundService : IAppLifecycle
    {
        /// <summary>
        /// Assigning through CurrentPosition rather than this field is what raises the change
        /// event. CurrentPositionReverseGeocodeUri and LoadReverseGeocodeResult_finished read this
        /// field directly.
        /// </summary>
        private Location _currentPosition;
        private PrivateDB db;
        private ILocateService locService;
        private const string DEVAPIKEY = "YOUR_GOOGLE_API_KEY";
        private bool _shouldContinueTimer = false;
        /// <summary>
        /// Bumped on each resume; each timer callback compares it with the value captured when that
        /// timer started.
        /// </summary>
        private int _timerCount;


        /// <summary>
        /// Every assignment raises OnCurrentPositionChanged, including null or the same value
        /// again.
        /// </summary>
        public Location CurrentPosition
        {
            get { return _currentPosition; }
            set
            {
                _currentPosition = value;
                CurrentPositionChanged();
            }
        }

        /// <summary>
        /// The address fields are reset to empty at the start of each update, then set from the
        /// cache or the geocoder result.
        /// </summary>
        public string Country { get; set; }
        public string Street { get; set; }
        public string Zip { get; set; }
        public string State { get; set; }
        public string City { get; set; }


        public GeoLocatorBackgroundService()
        { }

        public void Start()
        {
            OnAppResume();
        }

        public void OnAppResume()
        {
            try
            {
                // The timer callback returns this flag, so OnAppSleep stops the timer only at its
                // next tick, not at once. A timer started before the latest resume stops at its
                // next tick without an update, so timers never pile up.
                _shouldContinueTimer = true;
                // Resolved again on every resume. If ComponentsContainer.Context is not set yet,
                // the catch logs the failure and no timer is started.
                db = ComponentsContainer.Context.Resolve<PrivateDB>();
                locService = ComponentsContainer.Context.Resolve<ILocateService>();
                var timer = ++_timerCount;
                Device.StartTimer(TimeSpan.FromMinutes((Constants.DeviceLocationUpdateInterval)), () =>
                {
                    if (timer != _timerCount) return false;
                    UpdateCurrentLocation();
                    return (_shouldContinueTimer);
                });
                // Runs one update now so the first position does not wait a full interval. It is
                // not awaited, so OnAppResume returns before the update finishes.
                UpdateCurrentLocation();
            }
            catch (Exception ex)
            {
                Solrifen.Log("GeoLocatorBackgroundService OnAppResume Exception", ex);
            }
        }

        public void OnAppSleep()
        {
            _shouldContinueTimer = false;
        }

        /// <summary>
        /// Reads the row with the largest ID, which may be a reverse-geocode or a map-item entry,
        /// and returns null when the table is empty. Throws if called before OnAppResume has set
        /// db.
        /// </summary>
        public Location GetUserLastStoredPosition()
        {
            Location userLastStoredPostion = null;
            List<LocationHolder> techLocationHolder = db.GetConnection().Query<LocationHolder>("SELECT * FROM LocationHolder WHERE ID = (SELECT MAX(ID) FROM LocationHolder);");
            if (techLocationHolder != null && techLocationHolder.Count > 0)
            {
                userLastStoredPostion = new Location { Latitude = techLocationHolder[0].Latitude, Longitude = techLocationHolder[0].Longitude };
            }
            return userLastStoredPostion;
        }

        /// <summary>
        /// async void, so callers cannot wait for it. Errors are caught and logged inside
        /// UpdateCurrentLocationThreadAsync.
        /// </summary>
        async void UpdateCurrentLocation()
        {
            await UpdateCurrentLocationThreadAsync();
        }

        #region Google Uri
        /// <summary>
        /// Empty when there is no position, so a cache lookup with it matches only rows stored with
        /// an empty request string.
        /// </summary>
        private string CurrentPositionReverseGeocodeUri
        {
            get
            {
                if (_currentPosition != null)
                {
                    return GetReverseGeocodeUri(_currentPosition.Latitude, _currentPosition.Longitude);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        private string GetReverseGeocodeUri(double Latitude, double Longitude)
        {
            // Fixed en-US formatting keeps a dot as the decimal separator. For example, 48.5 stays
            // "48.5" instead of "48,5" under a German locale, so the same coordinates always give
            // the same URI and cache key.
            var culture = new CultureInfo("en-US");
            return string.Format(Constants.GoogleReverseGeocoderUri, Latitude.ToString(culture), Longitude.ToString(culture));
        }

        private string GetGeocodeUri(ILocation mapItem)
        {
            // Non-empty parts are joined in the order street, zip, state, city, country with "+".
            // For example, "Main St", zip "12345" and city "Springfield" give "Main
            // St+12345+Springfield". With no street, the result starts with "+", such as "+12345".
            string address = "";
            if (!string.IsNullOrEmpty(mapItem.Street))
            {
                address += mapItem.Street;
            }
            if (!string.IsNullOrEmpty(mapItem.Zip))
            {
                address += "+" + mapItem.Zip;
            }
            if (!string.IsNullOrEmpty(mapItem.State))
            {
                address += "+" + mapItem.State;
            }
            if (!string.IsNullOrEmpty(mapItem.City))
            {
                address += "+" + mapItem.City;
            }
            if (!string.IsNullOrEmpty(mapItem.Country))
            {
                address += "+" + mapItem.Country;
            }
            return string.Format(Constants.GoogleGeocoderUri, address);
        }
        #endregion
        public event EventHandler OnCurrentPositionChanged;
        public event EventHandler OnCurrentPositionCompleted;

        protected void CurrentPositionChanged()
        {
            OnCurrentPositionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void CurrentPositionCompleted()
        {
            OnCurrentPositionCompleted?.Invoke(this, EventArgs.Empty);
        }

        public async Task UpdateCurrentLocationThreadAsync()
        {
            try
            {
                // The setter raises OnCurrentPositionChanged even when the locate service returns
                // null.
                CurrentPosition = await locService.GetCurrentLocation();

                // With no argument this clears all five address fields to empty strings before any
                // lookup.
                UpdateCurrentLocationData();
                // A zero latitude or zero longitude counts as no fix. In that case the address
                // stays empty and OnCurrentPositionCompleted is not raised on this path.
                if (_currentPosition != null && _currentPosition.Latitude != 0 && _currentPosition.Longitude != 0)
                {
                    // The cache is checked on a thread pool thread, matching rows whose stored URI
                    // equals the current one exactly.
                    LocationHolder locationHolder = await Task<LocationHolder>.Run(() =>
                    {
                        return db.GetConnection().Table<LocationHolder>().Where(i => i.RequestString == CurrentPositionReverseGeocodeUri).FirstOrDefault();
                    });
                    if (locationHolder != null)
                    {
                        UpdateCurrentLocationData(locationHolder);
                        CurrentPositionCompleted();
                    }
                    else
                    {
                        // Turns the callback-based reverse geocoder into an awaitable task.
                        // TrySetResult means a second callback is ignored instead of throwing.
                        var tcs = new TaskCompletionSource<Dictionary<string, string>>();
                        GeoCoder.ReverseGeocodeAsync(CurrentPositionReverseGeocodeUri, (dictionary) =>
                        {
                            tcs.TrySetResult(dictionary);
                        });
                        // LoadReverseGeocodeResult stores a usable result, sets the address fields
                        // and raises the completion event.
                        LoadReverseGeocodeResult(await tcs.Task);

                    }
                }
            }
            catch (Exception ex)
            {
                // Completion is still raised after a failure, so listeners waiting for it are not
                // left waiting.
                Solrifen.Log("GeoLocatorBackgroundService UpdateCurrentLocation Exception", ex);
                CurrentPositionCompleted();
            }
        }

        /// <summary>
        /// A null holder maps every field to an empty string rather than null.
        /// </summary>
        private void UpdateCurrentLocationData(LocationHolder locHolder = null)
        {
            UpdateCurrentLocationData(locHolder?.City ?? string.Empty, locHolder?.Country ?? string.Empty, locHolder?.Street ?? string.Empty, locHolder?.Zip ?? string.Empty, locHolder?.State ?? string.Empty);
        }

        private void UpdateCurrentLocationData(string city, string country, string street = "", string zip = "", string state = "")
        {
            Street = street;
            City = city;
            Country = country;
            State = state;
            Zip = zip;
        }

        /// <summary>
        /// Reads the geocoder keys locality, country, route, postal_code and
        /// administrative_area_level_1. If a read or cast throws, values read before it are kept
        /// and the rest stay empty.
        /// </summary>
        public void LoadReverseGeocodeResult(IDictionary dictionary)
        {
            string city = string.Empty;
            string country = string.Empty;
            string street = string.Empty;
            string zip = string.Empty;
            string state = string.Empty;
            try
            {
                if (dictionary != null)
                {
                    city = (string)dictionary["locality"];
                    country = (string)dictionary["country"];
                    street = (string)dictionary["route"];
                    zip = (string)dictionary["postal_code"];
                    state = (string)dictionary["administrative_area_level_1"];
                }
            }
            catch (Exception)
            {
            }
            // Runs whether the dictionary was null, complete or partly read.
            LoadReverseGeocodeResult_finished(city, country, street, zip, state);
        }

        public void LoadReverseGeocodeResult_finished(string city, string country, string street, string zip, string state)
        {
            // Only results with both a country and a city are cached. Others still update the
            // fields and raise completion below.
            if (!string.IsNullOrWhiteSpace(country) && !string.IsNullOrWhiteSpace(city))
            {
                var locationholder = new LocationHolder
                {
                    Country = country,
                    City = city,
                    Street = street,
                    Zip = zip,
                    State = state,
                    RequestString = CurrentPositionReverseGeocodeUri,
                    Latitude = _currentPosition.Latitude,
                    Longitude = _currentPosition.Longitude
                };

                // The insert runs on the thread pool and is not awaited, so the fields and event
                // below do not wait for the write.
                Task.Run(() =>
                {
                    return db.GetConnection().Insert(locationholder);
                });
            }

            UpdateCurrentLocationData(city, country, street, zip, state);
            CurrentPositionCompleted();
        }

        /// <summary>
        /// Returns the same item, filled in place with coordinates and, when a current position is
        /// known, a distance. The item is left unchanged when geocoding fails.
        /// </summary>
        public async Task<ILocation> GeocodeMapItem(ILocation mapItem, CancellationToken cancellationToken = default)
        {
            if (mapItem.GpsResolved)
            {
                return mapItem;
            }

            // The geocode URI doubles as the cache key, so items with the same address parts share
            // one cached row.
            string requestString = GetGeocodeUri(mapItem);
            LocationHolder location = await Task<LocationHolder>.Run(() =>
            {
                return db.GetConnection().Table<LocationHolder>().Where(i => i.RequestString == requestString).FirstOrDefault();
            });

            if (location == null)
            {
                location = new LocationHolder();

                // Only reached on a cache miss. A successful result is stored with its request
                // string so the next lookup for that address uses the cache.
                LocationResult result = await GeoCoder.Geocode(requestString);
                if (result.Result)
                {
                    location.Longitude = result.Longitude.Value;
                    location.Latitude = result.Latitude.Value;
                    location.RequestString = requestString;

                    await Task.Run(() =>
                    {
                        return db.GetConnection().Insert(location);
                    });
                }
                else
                {
                    // Left unresolved, so a later call looks it up again.
                    return mapItem;
                }
            }
            // A resolved item is not looked up again.
            mapItem.GpsResolved = true;
            mapItem.Latitude = location.Latitude;
            mapItem.Longitude = location.Longitude;

            // Distance is in kilometres from the last known device position. Without one, Distance
            // keeps its previous value.
            if (CurrentPosition != null)
            {
                mapItem.Distance = Tool.HaversineInKM(CurrentPosition.Latitude, CurrentPosition.Longitude, mapItem.Latitude, mapItem.Longitude);
            }

            return mapItem;
        }

    }
}
