/*
 * Setting whose font family travels as a plain string; this type checks no format.
 */
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "FontFamilyConfigurationSettingInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class FontFamilyConfigurationSettingInfo : ConfigurationSettingInfo
	{
		[DataMember(Name = "Value")]
		public string Value { get; set; }
	}
}
