/*
 * Connection data for one company: identity, service bus, storage account name and key, and an
 * enrollment key with an optional expiry.
 */
using System;
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "CompanyInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class CompanyInfo
	{
		[DataMember(Name = "ID")]
		public Guid ID { get; set; }
		[DataMember(Name = "Name")]
		public string Name { get; set; }
		[DataMember(Name = "Servicebus")]
		public string Servicebus { get; set; }
		[DataMember(Name = "StorageAccountName")]
		public string StorageAccountName { get; set; }
		[DataMember(Name = "StorageAccountKey")]
		public string StorageAccountKey { get; set; }
		/// <summary>
		/// The wire name keeps the lowercase 'k', and peers must match it exactly.
		/// </summary>
		[DataMember(Name = "Enrollmentkey")]
		public string Enrollmentkey { get; set; }
		/// <summary>
		/// A null value means no expiry date was sent.
		/// </summary>
		[DataMember(Name = "EnrollmentValidUntil")]
		public DateTime? EnrollmentValidUntil { get; set; }
	}
}
