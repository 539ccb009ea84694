/*
 * Snapshot of a server returned as a data contract: machine and build details, an error text,
 * organisation identity from two sources, license state, and lists of packages, applications and
 * companies.
 */
using Model.Types.Connect.Settings;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model.Types.Connect
{
	[DataContract(Name = "ServerInfoResult", Namespace = "http://mobienrollment.example/schemas")]
	public class ServerInfoResult
	{
		[DataMember(Name = "MachineName")]
		public string MachineName { get; set; }
		[DataMember(Name = "BetaBuild")]
		public bool BetaBuild { get; set; }
		[DataMember(Name = "BuildInfo")]
		public string BuildInfo { get; set; }
		[DataMember(Name = "ErrorText")]
		public string ErrorText { get; set; }
		/// <summary>
		/// The wire names spell 'Organisation' while LicenseInfo spells 'Organization'. The Name
		/// values are part of the contract, so correcting either spelling breaks peers that still
		/// use it.
		/// </summary>
		[DataMember(Name = "OrganisationId")]
		public string OrganisationId { get; set; }
		/// <summary>
		/// These are separate members from OrganisationId and OrganisationName, so the two pairs
		/// can differ, and nothing here reconciles them.
		/// </summary>
		[DataMember(Name = "CertificateOrganisationId")]
		public string CertificateOrganisationId { get; set; }
		[DataMember(Name = "OrganisationName")]
		public string OrganisationName { get; set; }
		[DataMember(Name = "CertificateOrganisationName")]
		public string CertificateOrganisationName { get; set; }
		[DataMember(Name = "ElranexEnrollmentUrl")]
		public string ElranexEnrollmentUrl { get; set; }
		[DataMember(Name = "ProductVersion")]
		public string ProductVersion { get; set; }
		[DataMember(Name = "LicenseInfo")]
		public LicenseInfo LicenseInfo { get; set; }
		/// <summary>
		/// Entries in Applications refer to packages in this list through their PackageID.
		/// </summary>
		[DataMember(Name = "Packages")]
		public List<ElranexApplicationPackageInfo> Packages { get; set; }
		[DataMember(Name = "Applications")]
		public List<ElranexApplicationInfo> Applications { get; set; }
		[DataMember(Name = "Companies")]
		public List<CompanyInfo> Companies { get; set; }
	}
}
