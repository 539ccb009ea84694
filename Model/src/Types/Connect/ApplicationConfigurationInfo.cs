/*
 * Application configuration sent as a data contract. An application holds modules, modules hold
 * features, and each of these levels carries its own Settings and ThemeSettings lists of
 * ConfigurationSettingInfo entries.
 */
using Model.Types.Connect.Settings;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Model.Types.Connect
{
	[DataContract(Name = "ApplicationConfigurationInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class ApplicationConfigurationInfo
	{
		[DataMember(Name = "ID")]
		public Guid ID { get; set; }
		[DataMember(Name = "Name")]
		public string Name { get; set; }
		[DataMember(Name = "DashboardsEnabled")]
		public bool DashboardsEnabled { get; set; }
		[DataMember(Name = "DashboardServerAddress")]
		public string DashboardServerAddress { get; set; }
		[DataMember(Name = "Modules")]
		public List<ModuleConfigurationInfo> Modules { get; set; }
		[DataMember(Name = "Settings")]
		public List<ConfigurationSettingInfo> Settings { get; set; }
		[DataMember(Name = "ThemeSettings")]
		public List<ConfigurationSettingInfo> ThemeSettings { get; set; }

		/// <summary>
		/// The lists stay null after this constructor runs, so code that builds an instance must
		/// assign them before adding items.
		/// </summary>
		public ApplicationConfigurationInfo()
		{
		}
	}
}
