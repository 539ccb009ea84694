/*
 * Setting that refers to an employee through a string value; this type does not resolve it.
 */
using System.Runtime.Serialization;

namespace Model.Types.Connect.Settings
{
	[DataContract(Name = "EmployeeConfigurationSettingInfo", Namespace = "http://mobienrollment.example/schemas")]
	public class EmployeeConfigurationSettingInfo : ConfigurationSettingInfo
	{
		[DataMember(Name = "Value")]
		public string Value { get; set; }
	}
}
