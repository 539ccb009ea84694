// Stand-in for Xamarin.Essentials (its netstandard build throws for platform calls): the members the app calls, answered
// from the device settings (see DeviceSettings.cs): GPS fix, display, camera image and photo folder, app storage.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static global::Android.App.Activity CurrentActivity { get; private set; }

        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle) => CurrentActivity = activity;

        // Permissions are answered at once (see Permissions), so no request is ever waiting for this result.
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    // Every permission the app declares is granted on this device.
    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();
            public abstract Task<PermissionStatus> RequestAsync();
        }

        public abstract class BasePlatformPermission : BasePermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions => new (string, bool)[0];
            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);
            public override Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }
    }

    public class Location
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Speed { get; set; }
    }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public class GeolocationRequest
    {
        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        // The fix comes from DEVICE_GPS ("lat,lon"); without it the device has no fix and the answer is null.
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var gps = DeviceSettings.Get("DEVICE_GPS", null);
            if (gps == null) return Task.FromResult<Location>(null);
            var p = gps.Split(',');
            return Task.FromResult(new Location { Latitude = DeviceSettings.Number(p[0]), Longitude = DeviceSettings.Number(p[1]), Speed = 0 });
        }
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density) { Width = width; Height = height; Density = density; }
        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class Battery
    {
        public static double ChargeLevel => DeviceSettings.Number(DeviceSettings.Get("DEVICE_BATTERY", "1"));
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                var size = DeviceSettings.Get("DEVICE_DISPLAY", "1080x1920").Split('x');
                return new DisplayInfo(DeviceSettings.Number(size[0]), DeviceSettings.Number(size[1]), DeviceSettings.Number(DeviceSettings.Get("DEVICE_DENSITY", "2.625")));
            }
        }
    }

    public static class FileSystem
    {
        public static string AppDataDirectory => DeviceSettings.Dir("files");
        public static string CacheDirectory => DeviceSettings.Dir("cache");
    }

    public class FileResult
    {
        public FileResult(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
        public string FileName => Path.GetFileName(FullPath);
        public string ContentType => Path.GetExtension(FullPath).ToLowerInvariant() switch
        {
            ".png" => "image/png", ".gif" => "image/gif", ".bmp" => "image/bmp", ".webp" => "image/webp", _ => "image/jpeg"
        };
        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    // The photo library is <data dir>/Pictures; the camera sees the image file named by DEVICE_CAMERA_IMAGE.
    public static class MediaPicker
    {
        static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" };

        public static bool IsCaptureSupported => DeviceSettings.Get("DEVICE_CAMERA_IMAGE", null) != null;

        // The picker shows the library and the user takes the newest picture; an empty library is a cancel (null).
        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null)
        {
            var newest = new DirectoryInfo(DeviceSettings.Dir("Pictures")).GetFiles()
                .Where(f => ImageExtensions.Contains(f.Extension.ToLowerInvariant()))
                .OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault();
            return Task.FromResult(newest == null ? null : new FileResult(newest.FullName));
        }

        // Taking a photo saves what the camera sees into the library, as the camera app does.
        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null)
        {
            var seen = DeviceSettings.Get("DEVICE_CAMERA_IMAGE", null);
            if (seen == null || !File.Exists(seen)) return Task.FromResult<FileResult>(null);
            var target = Path.Combine(DeviceSettings.Dir("Pictures"), $"IMG_{DateTime.Now:yyyyMMdd_HHmmssfff}{Path.GetExtension(seen)}");
            File.Copy(seen, target);
            return Task.FromResult(new FileResult(target));
        }
    }

    public class ShareTextRequest
    {
        public ShareTextRequest(string text, string title) { Text = text; Title = title; }
        public string Text { get; set; }
        public string Title { get; set; }
    }

    // The share sheet's receiving app is <data dir>/shared.txt: each share is appended with its time and title.
    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            File.AppendAllText(Path.Combine(DeviceSettings.DataDir, "shared.txt"),
                $"--- {DateTime.Now:yyyy-MM-dd HH:mm:ss} {request.Title}{Environment.NewLine}{request.Text}{Environment.NewLine}");
            return Task.CompletedTask;
        }
    }
}
