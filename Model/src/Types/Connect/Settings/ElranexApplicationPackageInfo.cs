/*
 * Metadata and payload for an installable package: name, category, two version strings,
 * description, assembly name, a company flag, and the cab file name and content.
 */
using System;
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "ElranexApplicationPackageInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class ElranexApplicationPackageInfo
	{
		/// <summary>
		/// The data contract serializer does not call this constructor when reading, so any
		/// defaults set here would not apply to received instances.
		/// </summary>
		public ElranexApplicationPackageInfo()
		{
		}

		[DataMember(Name = "ID")]
		public Guid ID { get; set; }
		[DataMember(Name = "Name")]
		public string Name { get; set; }
		[DataMember(Name = "Category")]
		public string Category { get; set; }
		[DataMember(Name = "Version")]
		public string Version { get; set; }
		/// <summary>
		/// Version and AssemblyVersion are separate free-form strings that nothing here parses or
		/// compares.
		/// </summary>
		[DataMember(Name = "AssemblyVersion")]
		public string AssemblyVersion { get; set; }
		[DataMember(Name = "Description")]
		public string Description { get; set; }
		[DataMember(Name = "AssemblyName")]
		public string AssemblyName { get; set; }
		[DataMember(Name = "DisAllowCompany")]
		public bool DisAllowCompany { get; set; }
		[DataMember(Name = "CabFileName")]
		public string CabFileName { get; set; }
		/// <summary>
		/// When this member is filled it holds the whole cab file, so every package in a list
		/// carries all of its bytes on the wire.
		/// </summary>
		[DataMember(Name = "CabFileContent")]
		public byte[] CabFileContent { get; set; }
	}
}
