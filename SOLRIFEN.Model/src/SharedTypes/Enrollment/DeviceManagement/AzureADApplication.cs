/*
 * Registration of an Azure AD application: its application id, the names of its sign-in, sign-up,
 * combined and password-reset policies, and the tenant it belongs to as a nested AzureAD contract.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.DeviceManagement
{
    [DataContract(Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class AzureADApplication
    {
        /// <summary>
        /// The serializer does not run this constructor when it rebuilds an instance, so no setup
        /// may rely on it.
        /// </summary>
        public AzureADApplication()
        {
        }
        [DataMember(Name = "ID")]
        public Guid ID
        {
            get;
            set;
        }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ApplicationId { get; set; }
        [DataMember]
        public string SignIn_Policy { get; set; }
        [DataMember]
        public string SignUp_Policy { get; set; }
        [DataMember]
        public string SignInSignUp_Policy { get; set; }
        [DataMember]
        public string PasswordReset_Policy { get; set; }
        [DataMember]
        public AzureAD AzureAD { get; set; }
    }
}
