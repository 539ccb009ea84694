// Stand-in for Microsoft.AppCenter, .Analytics and .Crashes (not served by NuGet): events and errors of started
// services are appended as tab-separated lines to <DEVICE_DATA_DIR>/appcenter.log (nothing is sent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly HashSet<Type> Started = new HashSet<Type>();

        public static void Start(string appSecret, params Type[] services)
        {
            lock (Started) Started.UnionWith(services);
            Write(typeof(AppCenter), "Start", appSecret, null);
        }

        // Like App Center, calls of a service that was not started are dropped.
        internal static void Write(Type service, string kind, string text, IDictionary<string, string> properties)
        {
            lock (Started)
            {
                if (service != typeof(AppCenter) && !Started.Contains(service)) return;
                var props = properties == null ? "" : string.Join("; ", properties.Select(p => p.Key + "=" + p.Value));
                File.AppendAllText(Path.Combine(StandIn.DeviceData.Dir, "appcenter.log"),
                    $"{DateTime.UtcNow:O}\t{kind}\t{text?.Replace('\n', ' ')}\t{props}{Environment.NewLine}");
            }
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            AppCenter.Write(typeof(Analytics), "Event", name, properties);
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            AppCenter.Write(typeof(Crashes), "Error", exception.GetType().FullName + ": " + exception.Message, properties);
    }
}
