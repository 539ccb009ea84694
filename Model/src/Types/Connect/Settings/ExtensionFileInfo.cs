/*
 * An extra file attached to an application: directory, name, version, assembly name, file name and
 * the full file content as bytes.
 */
using System;
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "ExtensionFileInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class ExtensionFileInfo
	{
		[DataMember(Name = "ID")]
		public Guid ID { get; set; }
		[DataMember(Name = "Directory")]
		public string Directory { get; set; }
		[DataMember(Name = "Name")]
		public string Name { get; set; }
		[DataMember(Name = "Version")]
		public string Version { get; set; }
		[DataMember(Name = "AssemblyName")]
		public string AssemblyName { get; set; }
		/// <summary>
		/// FileName is sent alongside Name, and nothing here ties the two together.
		/// </summary>
		[DataMember(Name = "FileName")]
		public string FileName { get; set; }
		[DataMember(Name = "FileContent")]
		public byte[] FileContent { get; set; }
	}
}
