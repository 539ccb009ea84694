/*
 * The answer to a login: employee number and names, the EnrollmentSetup for the device, and server
 * info. IPlatform has methods to write this type and read it back.
 */
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment
{
    [DataContract(Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class LoginResult
    {
        [DataMember]
        public string EmployeeNumber { get; set; }
        [DataMember]
        public string Firstname { get; set; }
        [DataMember]
        public string Lastname { get; set; }
        [DataMember]
        public EnrollmentSetup EnrollmentSetup { get; set; }

        [DataMember]
        public ServerInfoResult ServerInfo { get; set; }
    }
}
