/*
 * Static helpers for the app's model layer. They build blob storage URLs, keep a shared online
 * state that ResolveOnlineStatus refreshes and IsOnline reads, and map login exception messages to
 * short texts. Others format byte sizes and addresses, trim typed input, and flatten exception
 * chains. OnlineStatus only reflects connectivity after ResolveOnlineStatus has run, and
 * ForcedOffline can override it in IsOnline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace Model.Tools
{
    public static class Util
    {
        /// <summary>
        /// Equatorial Earth radius in kilometres; D2r converts degrees to radians by
        /// multiplication, e.g. 180 * D2r = π.
        /// </summary>
        public const double EquatorialEarthRadius = 6378.137;
        public const double D2r = (Math.PI / 180.0);

        public static string GetAzureStorageUrl(string azureAccount) 
        {
            var url = $"http://{azureAccount}.blob.core.windows.net";
            return url;
        }

        public static string GetAzureStorageFileUrl(string azureAccount, string bundleId, string filename) 
        {
            // The file sits in the "data" container under the bundle id, with no per-employee
            // folder.
            var url = $"http://{azureAccount}.blob.core.windows.net/data/{bundleId}/{filename}";
            return url;
        }

        public static string GetAzureStorageFileUrl(string azureAccount, string bundleId, string employeeId, string filename) 
        {
            // Per-employee layout data/{bundleId}/{employeeId}/{filename}, the same folder that
            // AzureWorker.GetBlobsInFolder lists.
            var url = $"http://{azureAccount}.blob.core.windows.net/data/{bundleId}/{employeeId}/{filename}";
            return url; 
        }

       
        /// <summary>
        /// Being an extension method, it can be called on a null string and returns true for null,
        /// empty or whitespace-only text.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string str) 
        {
            return string.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// True for any date on or before SqlMinimumDateTime, the lower bound of SQL Server's
        /// datetime type; DateTime.MinValue therefore counts as a minimum value.
        /// </summary>
        public static bool IsMinValue(this DateTime date) => date <= SqlMinimumDateTime;

        public static DateTime SqlMinimumDateTime = new DateTime(1753, 1, 1);


        public static string EmployeeNumber { get; set; }
        public static bool OnlineStatus { get; set; }
        public static bool ForcedOffline { get; set; }

        /// <summary>
        /// With no network link it sets false without a remote call; otherwise it asks whether a
        /// remote host answers on port 80 within Constants.OnlineCheckTimeout. Any exception also
        /// yields false. The result is both stored in OnlineStatus and returned.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> ResolveOnlineStatus() {
        
            try
            {
                var result = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
                if (!result) {
                    OnlineStatus = result;
                    
                }
                else {
                    OnlineStatus = await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("google.com", 80, Constants.OnlineCheckTimeout);
                    
                }
                return OnlineStatus;

            }
            catch (Exception)
            {
                OnlineStatus = false;
                return OnlineStatus;
            }
        }

        /// <summary>
        /// Checks substrings in order and returns the first match; only the outer exception's
        /// message is examined, not inner ones. Both the connect and name-resolution failures map
        /// to "Network is unreachable", and null or unmatched text gives "Failed to log in".
        /// </summary>
        public static string GetLoginErrorMessage(Exception exceptionThrown)  {
            if (exceptionThrown == null)  {
                return "Failed to log in";
            }
            string errorString = exceptionThrown.Message;
            if (errorString.Contains("Error: ConnectFailure (Network is unreachable)"))  {
                return "Network is unreachable";
            }
            if (errorString.Contains("Error: NameResolutionFailure")) {
                return "Network is unreachable";
            }
            if (errorString.Contains("Access denied")) {
                return "Access denied";
            }
            if (errorString.Contains("Your device has been disabled")) {
                return "Device is disabled";
            }
            if (errorString.Contains("Your device is not authenticated."))  {
                return "Not authenticated";
            }
            if (errorString.Contains("The request failed with HTTP status 404: NotFound")) {
                return "Connect is not running";
            }
            if (errorString.Contains("No connection could be made because the target machine actively refused")) {
                return "Backend refuses connections";
            }
            return "Failed to log in";
        }

       
        /// <summary>
        /// Does not refresh the status. With ForcedOffline and OnlineStatus both true, IsOnline()
        /// is false but IsOnline(false) is true.
        /// </summary>
        public static bool IsOnline(bool includeForced = true) {
            if (includeForced && ForcedOffline)
            {
                return false;
            }
            return OnlineStatus;
        }

        /// <summary>
        /// The index equals the power of 1024, so index 2 is MB.
        /// </summary>
        static readonly string[] SizeSuffixes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

        /// <summary>
        /// Negative values recurse on the absolute value with a "-" prefix; zero is handled apart
        /// because Math.Log(0) is negative infinity. Example: 1536 gives mag 1, 1536 / 1024 = 1.5,
        /// "1.5 KB", formatted with the current culture.
        /// </summary>
        public static string SizeSuffix(Int64 bytes) {
            if (bytes < 0) { return "-" + SizeSuffix(-bytes); }
            if (bytes == 0) { return "0.0 bytes"; }

            int mag = (int)Math.Log(bytes, 1024);
            decimal adjustedSize = (decimal)bytes / (1L << (mag * 10));

            return $"{adjustedSize:n1} {SizeSuffixes[mag]}";
        }

        /// <summary>
        /// Leading zeros are removed first, then only the last character is checked, then the text
        /// is cut to length (0 means no limit). So "1a2" stays unchanged while "12a" becomes "12";
        /// with allowDouble, a trailing "." or "," is kept. Example: "0045x", length 3,
        /// deleteZeroFromStart → "45x" → "45".
        /// </summary>
        public static string AllowOnlyDigits(string text, int length, bool allowDouble, bool deleteZeroFromStart = false) {
            string newText = text;
            if(deleteZeroFromStart) {
                newText = RemoveBeginningZero(newText);
            }


            if (!allowDouble) {
                if (newText.Length > 0 && !char.IsDigit(newText.Last()))  {
                    newText = newText.Substring(0, newText.Length - 1);
                }
            }
            else {
                if (newText.Length > 0 && !char.IsDigit(newText.Last()) && !char.IsPunctuation(newText.Last()))  {
                    newText = newText.Substring(0, newText.Length - 1);
                }
            }

            if (length == 0) {
                return newText;
            }


            if (newText.Length > length) {
                newText = newText.Substring(0, length);
            }

            return newText;
        }


        /// <summary>
        /// Strips every leading zero by recursion, so "0070" gives "70" and "000" gives an empty
        /// string.
        /// </summary>
        private static string RemoveBeginningZero(string text) {
            if (text.StartsWith("0")) {
                text = text.Substring(1);
            }
            if (text.StartsWith("0")) {
                return RemoveBeginningZero(text);
            }
            return text;
        }
        /// <summary>
        /// The street line is "street street2", with a trailing space when only street is set, and
        /// is dropped only when both are empty. The zip/city and state/country lines are always
        /// added, so empty parts give blank lines. Lines are joined by Environment.NewLine with
        /// none at the end.
        /// </summary>
        public static string AddressToString(string country, string state, string city, string zipcode, string street2, string street)
        {
            const string noSpaceFormat = "{0}{1}";
            const string spaceFormat = "{0} {1}";
            var addressLines = new List<string>();
            string address = string.Format(noSpaceFormat, !string.IsNullOrEmpty(street) ? street + " " : "", !string.IsNullOrEmpty(street2) ? street2 : "");
            if (!string.IsNullOrEmpty(address))
                addressLines.Add(address);

            string zipCityFormat = noSpaceFormat;
            if (!string.IsNullOrEmpty(city) && !string.IsNullOrEmpty(zipcode))
                zipCityFormat = spaceFormat;
            addressLines.Add(string.Format(zipCityFormat, zipcode, city));

            string countryFormat = noSpaceFormat;
            if (!string.IsNullOrEmpty(state) && !string.IsNullOrEmpty(country))
                countryFormat = spaceFormat;
            addressLines.Add(string.Format(countryFormat, state, country));

            var finalAddress = "";
            for (int i = 0; i < addressLines.Count; i++)
            {
                finalAddress += addressLines[i];
                if (i != addressLines.Count - 1)
                    finalAddress += Environment.NewLine;
            }

            return finalAddress;
        }

        /// <summary>
        /// Calls to this method are dropped unless the DEBUG symbol is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteExceptionMessagesToOutputBox(Exception e)
        {
            foreach (var m in GetExceptionMessagesAsList(e))
            {
            }
        }

        /// <summary>
        /// Lists messages from the outermost exception down the InnerException chain; a null
        /// exception yields an empty list. For an AggregateException only its first inner exception
        /// is followed.
        /// </summary>
        public static List<string> GetExceptionMessagesAsList(this Exception ex)
        {
            var ret = new List<string>();
            while (ex != null)
            {
                ret.Add(ex.Message);
                ex = ex.InnerException;
            }

            return ret;
        }
    }
}
