/*
 * Base data contract for one named setting; each typed subclass adds only a Value member, and all
 * of them travel through List<ConfigurationSettingInfo> members.
 */
using Model.Types.Connect.Settings;
using System;
using System.Runtime.Serialization;

namespace Model.Types.Connect
{
	/// <summary>
	/// The serializer can only write or read a subclass through the base type if that subclass is
	/// listed here. A new setting subclass needs its own KnownType entry, or serializing it fails.
	/// </summary>
	[DataContract(Name = "ConfigurationSettingInfo", Namespace = "http://mobienrollment.example/schemas")]
	[KnownType(typeof(BooleanConfigurationSettingInfo))]
	[KnownType(typeof(ColorConfigurationSettingInfo))]
	[KnownType(typeof(DecimalConfigurationSettingInfo))]
	[KnownType(typeof(DepartmentConfigurationSettingInfo))]
	[KnownType(typeof(EmployeeConfigurationSettingInfo))]
	[KnownType(typeof(FontFamilyConfigurationSettingInfo))]
	[KnownType(typeof(IntegerConfigurationSettingInfo))]
	[KnownType(typeof(StringConfigurationSettingInfo))]
	public class ConfigurationSettingInfo
	{
		[DataMember(Name = "ID")]
		public Guid ID { get; set; }
		[DataMember(Name = "Name")]
		public string Name { get; set; }
		[DataMember(Name = "Type")]
		public string Type { get; set; }
		[DataMember(Name = "AllowOverrideOnClient")]
		public bool AllowOverrideOnClient { get; set; }
		[DataMember(Name = "ForceOverrideOnClient")]
		public bool ForceOverrideOnClient { get; set; }
	}
}
