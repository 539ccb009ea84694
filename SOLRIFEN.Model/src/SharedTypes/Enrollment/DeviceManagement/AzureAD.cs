/*
 * Describes an Azure Active Directory tenant by id, name and domain; on the wire the contract is
 * named AzureADInfo, not AzureAD.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.DeviceManagement
{
    [DataContract(Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT, Name = "AzureADInfo")]
    public class AzureAD
    {
        [DataMember]
        public Guid ID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DomainName { get; set; }
    }
}
