/*
 * Data a client sends to log in: organization, username, password, and the configuration platform
 * and type it asks for. Each property name is its wire name.
 */
using System.Runtime.Serialization;

namespace Model.Types.Connect
{
	[DataContract(Namespace = "http://mobienrollment.example/schemas")]
	public class LoginRequest
	{
		[DataMember] public string OrganizationId { get; set; }
		[DataMember] public string Username { get; set; }
		[DataMember] public string Password { get; set; }

		[DataMember] public string ApplicationConfigurationPlatform { get; set; }
		[DataMember] public string ApplicationConfigurationType { get; set; }
	}
}
