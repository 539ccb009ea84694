/*
 * Builds web service clients from settings and container services. GetEnrollmentService uses a
 * constant endpoint. The connect and time-material clients read their URL and organization ID from
 * SettingsViewModel, resolved from ComponentsContainer.Context. They attach a header carrying that
 * ID, the device ID and name, and a platform fixed to Android. A missing or empty URL setting
 * throws ArgumentNullException with a message suggesting re-enrollment. CreateBasicHttp supplies a
 * binding that uses transport security, accepts messages up to int.MaxValue bytes, and applies
 * one-minute timeouts.
 */
using System;
using Autofac;

using Model.ViewModels;
using Model.WCF.Services;
using Model.WCF.Services.Connect;
using Model.WCF.Services.Enrollment;
using Model.WCF.Services.TimeMaterial;
using Model.WCF.Helpers;
using Model.Interfaces;
using Model.Tools;
using Model.Types;

using Shell.PCL.Components;

using System.ServiceModel;
using SOLRIFEN.WCF.Tools;

namespace Model.WCF.Services
{
    public static class Services
    {
        public static IEnrollmentService GetEnrollmentService()
        {
            SettingsViewModel settingsViewModel = ComponentsContainer.Context.Resolve<SettingsViewModel>();
            string url = Constants.EnrollmentServiceEndpointUrl;
            return ComponentsContainer.Context.Resolve<IEnrollmentService>().CreateDefault(url);
        }

        public static IConnectService GetConnectService()
        {
            SettingsViewModel settingsViewModel = ComponentsContainer.Context.Resolve<SettingsViewModel>();
            Preference connectServiceURLPref = settingsViewModel.GetSettings(SettingsKey.ConnectServiceURL);
            // Null when the organization setting is absent; the header is then sent with a null
            // AccountID.
            string orgID = settingsViewModel.GetSettings(SettingsKey.OrginazationsId)?.PrefValue;
            if (connectServiceURLPref == null || string.IsNullOrEmpty(connectServiceURLPref.PrefValue))
            {
                throw new ArgumentNullException("We couldn't find a URL for " + SettingsKey.ConnectServiceURL.ToString() + ".\nYou might need to reenroll.");
            }

            // Supplies the device ID, created if needed, and the device name for the header.
            var myDeviceInfoTool = ComponentsContainer.Context.Resolve<IPlatform>();

            return ComponentsContainer.Context.Resolve<IConnectService>().CreateDefault(
                new ElranexServiceHeader()
                {
                    AccountID = orgID,

                    DeviceID = myDeviceInfoTool.GetOrCreateDeviceId(),
                    DeviceName = myDeviceInfoTool.DeviceName,
                    DevicePlatform = SOLRIFEN.Model.Enums.DevicePlatformType.ANDROID,
                },
                connectServiceURLPref.PrefValue);
        }

        public static TimeMaterialClient GetTMService()
        {
            SettingsViewModel settingsViewModel = ComponentsContainer.Context.Resolve<SettingsViewModel>();
            Preference timeMaterialServiceURLPref = settingsViewModel.GetSettings(SettingsKey.TimeMaterialURL);
            string orgID = settingsViewModel.GetSettings(SettingsKey.OrginazationsId)?.PrefValue;
            if (timeMaterialServiceURLPref == null || string.IsNullOrEmpty(timeMaterialServiceURLPref.PrefValue))
            {
              throw new ArgumentNullException("We couldn't find a URL for " + SettingsKey.TimeMaterialURL.ToString() + ".\nYou might need to reenroll.");
            }

            var myDeviceInfoTool = ComponentsContainer.Context.Resolve<IPlatform>();

            return TimeMaterialClient.CreateDefault(new ElranexServiceHeader()
            {
                AccountID = orgID,

                DeviceID = myDeviceInfoTool.GetOrCreateDeviceId(),
                DeviceName = myDeviceInfoTool.DeviceName,
                DevicePlatform = SOLRIFEN.Model.Enums.DevicePlatformType.ANDROID,
            },
            timeMaterialServiceURLPref.PrefValue);
        }

        public static BasicHttpBinding CreateBasicHttp()
        {
            var binding = new BasicHttpBinding();
            binding.Name = "basicHttpBinding";
            binding.MaxBufferSize = int.MaxValue;
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.Security.Mode = BasicHttpSecurityMode.Transport;
            // One minute, applied to send, open and receive alike.
            var timeout = new TimeSpan(0, 1, 0);
            binding.SendTimeout = timeout;
            binding.OpenTimeout = timeout;
            binding.ReceiveTimeout = timeout;
            return binding;
        }
    }
}
