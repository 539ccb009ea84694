/*
 * Integer setting backed by a nullable long, so it holds values beyond the int range, and null
 * means no value.
 */
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "IntegerConfigurationSettingInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class IntegerConfigurationSettingInfo : ConfigurationSettingInfo
	{
		[DataMember(Name = "Value")]
		public long? Value { get; set; }
	}
}
