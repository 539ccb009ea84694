/*
 * One feature inside a module, carrying its own Settings and ThemeSettings lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "FeatureConfigurationInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class FeatureConfigurationInfo
	{
		[DataMember(Name = "ID")]
		public Guid ID { get; set; }
		[DataMember(Name = "Name")]
		public string Name { get; set; }
		/// <summary>
		/// This ID links back to the owning ModuleConfigurationInfo. Nothing checks that it matches
		/// the module whose Features list holds this entry.
		/// </summary>
		[DataMember(Name = "ModuleConfigurationID")]
		public Guid ModuleConfigurationID { get; set; }
		[DataMember(Name = "Settings")]
		public List<ConfigurationSettingInfo> Settings { get; set; }
		[DataMember(Name = "ThemeSettings")]
		public List<ConfigurationSettingInfo> ThemeSettings { get; set; }
	}
}
