/*
 * Server description sent with a login result: machine name, beta flag, build text, an error text,
 * plain and certificate organisation ids and names, an enrollment URL, product version, license
 * info, and lists of packages, applications and companies.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment
{
    [DataContract(Name = "ServerInfoResult", Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class ServerInfoResult
    {
        [DataMember(Name = "MachineName")]
        public string MachineName
        {
            get;
            set;
        }

        [DataMember(Name = "BetaBuild")]
        public bool BetaBuild
        {
            get;
            set;
        }

        [DataMember(Name = "BuildInfo")]
        public string BuildInfo
        {
            get;
            set;
        }

        /// <summary>
        /// ErrorText sits beside the other data, so one result can carry data and an error
        /// together; nothing here clears one when the other is set.
        /// </summary>
        [DataMember(Name = "ErrorText")]
        public string ErrorText
        {
            get;
            set;
        }

        /// <summary>
        /// OrganisationId and CertificateOrganisationId are separate strings, and this type does
        /// not compare them, so any check that they match is up to the caller.
        /// </summary>
        [DataMember(Name = "OrganisationId")]
        public string OrganisationId
        {
            get;
            set;
        }

        [DataMember(Name = "CertificateOrganisationId")]
        public string CertificateOrganisationId
        {
            get;
            set;
        }

        [DataMember(Name = "OrganisationName")]
        public string OrganisationName
        {
            get;
            set;
        }

        [DataMember(Name = "CertificateOrganisationName")]
        public string CertificateOrganisationName
        {
            get;
            set;
        }

        /// <summary>
        /// Use this url, if solrifen server is outside the private network.
        /// </summary>
        [DataMember(Name = "ElranexEnrollmentUrl")]
        public string ElranexEnrollmentUrl
        {
            get;
            set;
        }

        [DataMember(Name = "ProductVersion")]
        public string ProductVersion
        {
            get;
            set;
        }

        /// <summary>
        /// A nested contract that stays null when the server sends none.
        /// </summary>
        [DataMember(Name = "LicenseInfo")]
        public LicenseInfo LicenseInfo { get; set; }

        /// <summary>
        /// Package and application lists relate through ElranexApplicationInfo.PackageID matching
        /// ElranexApplicationPackage.ID.
        /// </summary>
        [DataMember(Name = "Packages")]
        public List<ElranexApplicationPackage> Packages { get; set; }

        /// <summary>
        /// An application whose PackageID has no entry in Packages simply finds no match; nothing
        /// here enforces the link.
        /// </summary>
        [DataMember(Name = "Applications")]
        public List<ElranexApplicationInfo> Applications { get; set; }

        /// <summary>
        /// Full Company contracts, whereas ElranexApplicationInfo.Company is only a string.
        /// </summary>
        [DataMember(Name = "Companies")]
        public List<Company> Companies { get; set; }
    }
}
