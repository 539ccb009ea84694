/*
 * Setting that holds a nullable decimal, so a numeric value can be absent.
 */
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "DecimalConfigurationSettingInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class DecimalConfigurationSettingInfo : ConfigurationSettingInfo
	{
		[DataMember(Name = "Value")]
		public decimal? Value { get; set; }
	}
}
