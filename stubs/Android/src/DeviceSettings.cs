// Stand-in for the Android device (no Android runtime here): the settings that describe the device, read once from
// environment variables. Every stand-in in this assembly takes device facts from here.
//   DEVICE_DATA_DIR      the app's private storage (Context.FilesDir / FileSystem.AppDataDirectory = <dir>/files,
//                        cache = <dir>/cache, shared items = <dir>/shared.txt); default ~/.quickcount-device
//   DEVICE_MANUFACTURER  Build.Manufacturer (picks the scanner path: "Zebra Technologies", "Honeywell", else generic);
//                        default "Generic"
//   DEVICE_MODEL         Build.Model; default "Android Device"
//   DEVICE_OS_VERSION    Build.VERSION.Release; default "13"
//   DEVICE_ID            Settings.Secure ANDROID_ID; default: 16 hex digits made once and kept in <dir>/android_id
//   APP_PACKAGE_NAME     Context.PackageName; default "xf.quickcount.droid"
//   APP_VERSION_NAME     PackageInfo.VersionName; default "1.0"
//   BLUETOOTH_NAME       the Bluetooth adapter's name; default the machine name
//   BLUETOOTH_PRINTERS   paired Bluetooth printers, "name=mac;name=mac"; default none
//   DEVICE_GPS           the GPS fix, "lat,lon" (decimal degrees); unset = no fix (Geolocation answers null)
//   DEVICE_DISPLAY       screen size in pixels "WIDTHxHEIGHT"; default 1080x1920
//   DEVICE_DENSITY       screen density (pixels per dp); default 2.625
//   DEVICE_BATTERY       Battery.ChargeLevel, 0 to 1; default 1
//   DEVICE_LOCALE        the device's language and region (the app's CultureInfo.CurrentCulture); default en-US
//   DEVICE_CAMERA_IMAGE  an image file the camera "sees": MediaPicker.CapturePhotoAsync copies it into
//                        <dir>/Pictures; unset = device without camera (IsCaptureSupported false)
//   Photo library (MediaPicker.PickPhotoAsync) = the newest image file in <dir>/Pictures.
//   Environment.SpecialFolder.Personal is <dir>/files, as on Android (set when this assembly loads).
using System;
using System.Globalization;
using System.IO;

static class DeviceSettings
{
    public static string Get(string name, string fallback)
    {
        var v = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(v) ? fallback : v;
    }

    public static readonly string DataDir = Directory.CreateDirectory(Get("DEVICE_DATA_DIR",
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quickcount-device"))).FullName;

    public static string Dir(string name) => Directory.CreateDirectory(Path.Combine(DataDir, name)).FullName;

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void PersonalFolder()
    {
        Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Dir("files"));
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(Get("DEVICE_LOCALE", "en-US"));
    }

    public static double Number(string text) => double.Parse(text.Trim(), CultureInfo.InvariantCulture);
}
