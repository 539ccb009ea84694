// Stand-in for Mono.Android's Android.OS, Android.Provider, Android.Util and Android.Manifest: the device facts come from
// the settings in DeviceSettings.cs.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.OS
{
    public interface IParcelable { }

    public class Bundle : IParcelable
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public void PutString(string key, string value) => _values[key] = value;
        public void PutBundle(string key, Bundle value) => _values[key] = value;
        public void PutStringArray(string key, string[] value) => _values[key] = value;
        public void PutParcelableArray(string key, IParcelable[] value) => _values[key] = value;
        public void Remove(string key) => _values.Remove(key);
    }

    public static class Build
    {
        public static string Manufacturer => DeviceSettings.Get("DEVICE_MANUFACTURER", "Generic");
        public static string Model => DeviceSettings.Get("DEVICE_MODEL", "Android Device");

        public static class VERSION
        {
            public static string Release => DeviceSettings.Get("DEVICE_OS_VERSION", "13");
        }
    }

    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;

        public static void KillProcess(int pid)
        {
            // Exiting through Environment.Exit here runs the runtime's shutdown handlers, unlike
            // Android's killProcess, which ends the process at once without them.
            if (pid == Environment.ProcessId) Environment.Exit(0);
            System.Diagnostics.Process.GetProcessById(pid).Kill();
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            // ANDROID_ID: DEVICE_ID, else 64 random bits made on first use and kept in the data dir.
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                // The resolver is ignored and every name but android_id gives null, whereas
                // Android looks up any secure setting through the resolver.
                if (name != AndroidId) return null;
                var file = Path.Combine(DeviceSettings.DataDir, "android_id");
                var id = DeviceSettings.Get("DEVICE_ID", null);
                if (id != null) return id;
                if (!File.Exists(file)) File.WriteAllText(file, Convert.ToHexString(Guid.NewGuid().ToByteArray(), 0, 8).ToLowerInvariant());
                return File.ReadAllText(file).Trim();
            }
        }
    }
}

namespace Android.Util
{
    public class TypedValue
    {
        public int Data { get; set; }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Bluetooth = "android.permission.BLUETOOTH";
            public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
        }
    }
}
