/*
 * Supplies device, app and storage details to the shared code through two IPlatform interfaces,
 * reading Android build data, the Bluetooth adapter, the package manager and secure settings. It
 * also builds status and app summaries. It keeps the last LoginResult as DataContract XML in a
 * fixed file in the personal folder; ReadLoginResult gives null until one has been written.
 */
using Android.Bluetooth;
using System;
using System.IO;
using System.Runtime.Serialization;
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.Model.Enums;
using SOLRIFEN.Model.Interafces;
using SOLRIFEN.Model.SharedTypes.Enrollment;

namespace Shell.Droid.PlatformVM
{
    // Also SOLRIFEN's platform (registered in SOLRIFEN.Tools.Instance by InitializationRootDroid.Init).
    class PlatformViewModel : Model.Interfaces.IPlatform, SOLRIFEN.Model.Interafces.IPlatform
    {
        public string DeviceName
        {
            get
            {
                var bluetooth = BluetoothAdapter.DefaultAdapter;
                // DefaultAdapter is null on devices without Bluetooth, so a placeholder name is
                // returned instead.
                return bluetooth == null? "No name" : bluetooth.Name;
            }                
        }

        public string DeviceModel
        {
            get
            {
                string manufacturer = Android.OS.Build.Manufacturer;
                string model = Android.OS.Build.Model;
                // When the model already starts with the manufacturer (case-sensitive) it is used
                // alone, so the prefix is not repeated; manufacturer "Zebra" with model "TC52"
                // takes the else branch and gets the manufacturer, a space and the model.
                if (model.StartsWith(manufacturer))
                    return Model.Tools.Tool.FirstLetterToUpper(model);
                else
                    return Model.Tools.Tool.FirstLetterToUpper(manufacturer) + " " + model;
            }
        }

        public string SystemVersion
        {
            get
            {
                return Android.OS.Build.VERSION.Release;
            }
        }

        public string AppVersion
        {
            get
            {
                // Flags 0 request no extra package data; VersionName is the manifest's
                // versionName.
                return Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).VersionName;
            }
        }

        public string GetOrCreateDeviceId()
        {
            // Reads the system ANDROID_ID value; nothing is created or stored here.
            return Android.Provider.Settings.Secure.GetString( Android.App.Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
        }

        public string DocumentPath
        {
            get
            {
                return (Environment.GetFolderPath(Environment.SpecialFolder.Personal));

            }
        }

        /// <summary>
        /// Same value as DeviceModel.
        /// </summary>
        public string DeviceType => DeviceModel;

        public IDeviceStatusInfo GetStatusInfo()
        {
            // ChargeLevel runs from 0.0 to 1.0, so 0.874 gives 87; memory is the GC's total
            // available bytes divided by 1,048,576 with integer division, so 2,147,483,648 bytes
            // gives 2048.
            return new DeviceStatusInfo
            {
                PlatformType = DevicePlatformType.ANDROID,
                OS = "Android " + SystemVersion,
                BatteryStateInPercent = (int)Math.Round(Xamarin.Essentials.Battery.ChargeLevel * 100),
                MemoryInMegaBytes = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024),
                ConnectionType = Plugin.Connectivity.CrossConnectivity.Current.IsConnected ? "Connected" : "None"
            };
        }

        public IDeviceApp GetAppInfo()
        {
            var context = Android.App.Application.Context;
            // The app name comes from the app_name string resource and the bundle id is the
            // package name.
            return new DeviceApp { AppName = context.Resources.GetString(Resource.String.app_name), BundleId = context.PackageName, Version = AppVersion };
        }

        // The last login result is kept as DataContract XML in the app's private storage (for offline login).
        string LoginResultPath => Path.Combine(DocumentPath, "loginresult.xml");

        public void WriteLoginResult(LoginResult loginResult)
        {
            // File.Create overwrites any earlier login result.
            using (var stream = File.Create(LoginResultPath))
                new DataContractSerializer(typeof(LoginResult)).WriteObject(stream, loginResult);
        }

        public LoginResult ReadLoginResult()
        {
            // No saved login yet means null, not an exception.
            if (!File.Exists(LoginResultPath))
                return null;
            using (var stream = File.OpenRead(LoginResultPath))
                return AndroidTools.Helpers.iUtil.Deserialize<LoginResult>(stream);
        }

        public void WriteFile(string path, byte[] data)
        {
            // The path is used as given, not joined to DocumentPath, and an existing file is
            // overwritten.
            File.WriteAllBytes(path, data);
        }
    }
}
