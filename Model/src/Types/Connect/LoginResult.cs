/*
 * Reply to a login, giving the organization and company identity, the company name, the available
 * services and an employee number.
 */
using Model.Types.Enrollment;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model.Types.Connect
{
	[DataContract(Namespace = "http://mobienrollment.example/schemas")]
	public class LoginResult
	{
		[DataMember] public Guid OrganizationId { get; set; }
		[DataMember] public Guid CompanyId { get; set; }
		[DataMember] public string CompanyName { get; set; }
		[DataMember] public List<ElranexServiceInfo> Services { get; set; }
		/// <summary>
		/// ServerInfo and ApplicationConfiguration travel as raw bytes rather than typed objects,
		/// so the receiving code must decode them itself.
		/// </summary>
		[DataMember] public byte[] ServerInfo { get; set; }
		[DataMember] public byte[] ApplicationConfiguration { get; set; }
		[DataMember] public string EmployeeNumber { get; set; }
	}
}
