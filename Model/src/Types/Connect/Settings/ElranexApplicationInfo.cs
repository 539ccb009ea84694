/*
 * One application instance as a data contract: its name, run state, ports, account and company,
 * services, tasks, a reference to its package, and extension files. It is used as the elements of
 * ServerInfoResult.Applications.
 */
using Model.Types.Enrollment;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "ElranexApplicationInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class ElranexApplicationInfo
	{
		[DataMember(Name = "ID")]
		public Guid ID { get; set; }
		[DataMember(Name = "Name")]
		public string Name { get; set; }
		[DataMember(Name = "Running")]
		public bool Running { get; set; }
		/// <summary>
		/// Both ports are plain ints with no range check here; any limit on them must be enforced
		/// by the code that reads or writes them.
		/// </summary>
		[DataMember(Name = "WcfHttpPort")]
		public int WcfHttpPort { get; set; }
		[DataMember(Name = "RemotingTcpPort")]
		public int RemotingTcpPort { get; set; }
		[DataMember(Name = "Username")]
		public string Username { get; set; }
		[DataMember(Name = "Company")]
		public string Company { get; set; }
		/// <summary>
		/// Same ElranexServiceInfo element type as LoginResult.Services.
		/// </summary>
		[DataMember(Name = "Services")]
		public List<ElranexServiceInfo> Services { get; set; }
		/// <summary>
		/// Each task's ElranexApplicationId should equal this ID.
		/// </summary>
		[DataMember(Name = "Tasks")]
		public List<ElranexTaskInfo> Tasks { get; set; }
		/// <summary>
		/// Refers to a ElranexApplicationPackageInfo by ID, with its name copied alongside.
		/// </summary>
		[DataMember(Name = "PackageID")]
		public Guid PackageID { get; set; }
		/// <summary>
		/// Because this name is a copy, it can drift from the package's own Name if only one of
		/// them is updated.
		/// </summary>
		[DataMember(Name = "PackageName")]
		public string PackageName { get; set; }
		[DataMember(Name = "ExtensionFiles")]
		public List<ExtensionFileInfo> ExtensionFiles { get; set; }
	}
}
