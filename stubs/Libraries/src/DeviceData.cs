// Shared by the library stand-ins: the device's private storage, the same folder the Android stand-in uses.
// DEVICE_DATA_DIR, default ~/.quickcount-device (the Android stand-in's default).
using System;
using System.IO;

namespace StandIn
{
    static class DeviceData
    {
        public static string Setting(string name, string fallback)
        {
            var v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        public static readonly string Dir = Directory.CreateDirectory(Setting("DEVICE_DATA_DIR",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quickcount-device"))).FullName;

        // A folder from an environment setting, else <data dir>/<name>; created if missing.
        public static string Folder(string setting, string name) =>
            Directory.CreateDirectory(Setting(setting, Path.Combine(Dir, name))).FullName;
    }
}
