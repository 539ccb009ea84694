/*
 * Setting with a nullable bool value, so the setting can be sent with no value at all.
 */
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "BooleanConfigurationSettingInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class BooleanConfigurationSettingInfo : ConfigurationSettingInfo
	{
		[DataMember(Name = "Value")]
		public bool? Value { get; set; }
	}
}
