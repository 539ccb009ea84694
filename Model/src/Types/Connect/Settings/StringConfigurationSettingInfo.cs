using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	/// <summary>
	/// Setting that carries a free-form string value, with null allowed.
	/// </summary>
	[DataContract(Name = "StringConfigurationSettingInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class StringConfigurationSettingInfo : ConfigurationSettingInfo
	{
		[DataMember(Name = "Value")]
		public string Value { get; set; }
	}
}
