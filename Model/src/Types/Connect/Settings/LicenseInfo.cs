/*
 * License state reported in ServerInfoResult: holder and registration details, validity, expiry,
 * device license counts and support status.
 */
using System;
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "LicenseInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class LicenseInfo
	{
		[DataMember(Name = "OrganizationId")]
		public string OrganizationId { get; set; }

		[DataMember(Name = "OrganizationName")]
		public string OrganizationName { get; set; }

		[DataMember(Name = "IsValidLicense")]
		public bool IsValidLicense { get; set; }

		[DataMember(Name = "DateOfExpire")]
		public DateTime? DateOfExpire { get; set; }

		[DataMember(Name = "RegisteredTo")]
		public string RegisteredTo { get; set; }

		/// <summary>
		/// Free text sent with the license data; this type does not interpret it.
		/// </summary>
		[DataMember(Name = "OutputText")]
		public string OutputText { get; set; }

		[DataMember(Name = "RegisteredMachineName")]
		public string RegisteredMachineName { get; set; }

		/// <summary>
		/// TotalDeviceLicenses and RemainingDeviceLicenses are separate counts. Nothing here keeps
		/// the remaining count at or below the total, so a reader that subtracts them relies on the
		/// sender to keep them consistent.
		/// </summary>
		[DataMember(Name = "TotalDeviceLicenses")]
		public int TotalDeviceLicenses { get; set; }

		[DataMember(Name = "RemainingDeviceLicenses")]
		public int RemainingDeviceLicenses { get; set; }

		/// <summary>
		/// This nullable date is independent of the Support flag below; a null value only means no
		/// date was sent.
		/// </summary>
		[DataMember(Name = "SupportExpiration")]
		public DateTime? SupportExpiration { get; set; }

		[DataMember(Name = "Support")]
		public bool Support { get; set; }

		[DataMember(Name = "AutoAuthenticateDevices")]
		public bool AutoAuthenticateDevices { get; set; }
	}
}
