/*
 * A module within an application configuration, holding its features plus its own settings and
 * theme settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "ModuleConfigurationInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class ModuleConfigurationInfo
	{
		[DataMember(Name = "ID")]
		public Guid ID { get; set; }
		[DataMember(Name = "Name")]
		public string Name { get; set; }
		/// <summary>
		/// Points back to the owning ApplicationConfigurationInfo by ID, the same pattern features
		/// use with ModuleConfigurationID; nothing here checks the link.
		/// </summary>
		[DataMember(Name = "ApplicationConfigurationID")]
		public Guid ApplicationConfigurationID { get; set; }
		[DataMember(Name = "Features")]
		public List<FeatureConfigurationInfo> Features { get; set; }
		[DataMember(Name = "Settings")]
		public List<ConfigurationSettingInfo> Settings { get; set; }
		[DataMember(Name = "ThemeSettings")]
		public List<ConfigurationSettingInfo> ThemeSettings { get; set; }

		/// <summary>
		/// The lists stay null here, so builders must assign them before use.
		/// </summary>
		public ModuleConfigurationInfo()
		{
		}
	}
}
