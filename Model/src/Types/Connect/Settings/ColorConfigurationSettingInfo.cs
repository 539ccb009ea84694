/*
 * Color setting whose value travels as a plain string; this type checks no format.
 */
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "ColorConfigurationSettingInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class ColorConfigurationSettingInfo : ConfigurationSettingInfo
	{
		[DataMember(Name = "Value")]
		public string Value { get; set; }
	}
}
