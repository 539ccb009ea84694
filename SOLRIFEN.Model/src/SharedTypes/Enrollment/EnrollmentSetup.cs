/*
 * Everything a device receives to set itself up after login: app identity, an enrollment key with
 * an optional expiry, the available services, the application configuration tree, dashboard
 * settings, and storage, notification hub and AD application details. It reaches the device inside
 * LoginResult.
 */
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations;
using SOLRIFEN.Model.SharedTypes.Enrollment.DeviceManagement;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment
{
    [DataContract(Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class EnrollmentSetup
    {

        [DataMember]
        public string DeviceAppName { get; set; }

        /// <summary>
        /// BundleId is Android App package and  iOS App ID.
        /// </summary>
        [DataMember]
        public string BundleId { get; set; }

        [DataMember]
        public string EnrollmentKey { get; set; }

        /// <summary>
        /// Nullable, so a missing date stays null rather than becoming DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? EnrollmentValidUntil { get; set; }

        [DataMember]
        public List<ElranexServiceInfo> Services { get; set; }

        [DataMember]
        public ApplicationConfigurationInfo ApplicationConfiguration { get; set; }

        /// <summary>
        /// These two are the only members here that give an explicit wire name; the others use
        /// their property names.
        /// </summary>
        [DataMember(Name = "DashboardsEnabled")]
        public bool DashboardsEnabled { get; set; }

        [DataMember(Name = "DashboardServerAddress")]
        public string DashboardServerAddress { get; set; }

        [DataMember]
        public StorageAccount StorageAccount { get; set; }

        [DataMember]
        public AzureNotificationHub NotificationHub { get; set; }

        [DataMember]
        public AzureADApplication ADApplication { get; set; }
    }

}
