/*
 * License state reported by the server: organization, a validity flag, an expiry date,
 * registration details, device license counts, support status and a flag for authenticating
 * devices automatically. The server fills in each flag and count as a plain value, and nothing
 * here derives one from another; for example, IsValidLicense is not computed from DateOfExpire.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment
{
    [DataContract(Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT, Name = "LicenseInfo")]
    public class LicenseInfo
    {
        [DataMember(Name = "OrganizationId")]
        public string OrganizationId
        {
            get;
            set;
        }

        [DataMember(Name = "OrganizationName")]
        public string OrganizationName
        {
            get;
            set;
        }

        [DataMember(Name = "IsValidLicense")]
        public bool IsValidLicense
        {
            get;
            set;
        }

        /// <summary>
        /// Both dates are nullable, so an absent date stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        [DataMember(Name = "DateOfExpire")]
        public DateTime? DateOfExpire
        {
            get;
            set;
        }

        [DataMember(Name = "RegisteredTo")]
        public string RegisteredTo
        {
            get;
            set;
        }

        /// <summary>
        /// Free text from the server; this type does not parse it.
        /// </summary>
        [DataMember(Name = "OutputText")]
        public string OutputText
        {
            get;
            set;
        }

        [DataMember(Name = "RegisteredMachineName")]
        public string RegisteredMachineName
        {
            get;
            set;
        }

        /// <summary>
        /// The two counts are independent ints defaulting to 0, and nothing keeps
        /// RemainingDeviceLicenses between 0 and TotalDeviceLicenses; for example, 10 total with 12
        /// remaining passes through unchanged.
        /// </summary>
        [DataMember(Name = "TotalDeviceLicenses")]
        public int TotalDeviceLicenses
        {
            get;
            set;
        }

        [DataMember(Name = "RemainingDeviceLicenses")]
        public int RemainingDeviceLicenses
        {
            get;
            set;
        }

        [DataMember(Name = "SupportExpiration")]
        public DateTime? SupportExpiration
        {
            get;
            set;
        }

        [DataMember(Name = "Support")]
        public bool Support
        {
            get;
            set;
        }

        [DataMember(Name = "AutoAuthenticateDevices")]
        public bool AutoAuthenticateDevices
        {
            get;
            set;
        }
    }
}
