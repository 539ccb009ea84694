using Android.Bluetooth;
using System;

namespace Shell.Droid.PlatformVM
{
    class PlatformViewModel : Model.Interfaces.IPlatform
    {
        public string DeviceName
        {
            get
            {
                var bluetooth = BluetoothAdapter.DefaultAdapter;
                // BluetoothAdapter.DefaultAdapter is null on devices without Bluetooth, so a fixed
                // fallback name is returned instead.
                return bluetooth == null? "No name" : bluetooth.Name;
            }                
        }

        public string DeviceModel
        {
            get
            {
                string manufacturer = Android.OS.Build.Manufacturer;
                string model = Android.OS.Build.Model;
                // Many makers repeat their name at the start of the model string, so the
                // manufacturer is prefixed only when the model lacks it, avoiding doubled names.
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
                return Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).VersionName;
            }
        }

        public string GetOrCreateDeviceId()
        {
            // The id is read from the system rather than created here; its value is tied to the
            // device and app signing key.
            return Android.Provider.Settings.Secure.GetString( Android.App.Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
        }

        public string DocumentPath
        {
            get
            {
                return (Environment.GetFolderPath(Environment.SpecialFolder.Personal));

            }
        }
    }
}
