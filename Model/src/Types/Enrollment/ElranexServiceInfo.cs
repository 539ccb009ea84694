/*
 * One service entry of the enrollment answer, read by DataContractSerializer; each Name pins the
 * XML element name so it stays fixed if the property is renamed.
 */
using System.Runtime.Serialization;

namespace Model.Types.Enrollment
{
    [DataContract(Namespace = "http://mobienrollment.example/schemas")]
    public class ElranexServiceInfo
    {
        [DataMember(Name = "Name")] public string Name { get; set; }
        [DataMember(Name = "Running")] public bool Running { get; set; }
        [DataMember(Name = "CloudEnabled")] public bool CloudEnabled { get; set; }
        /// <summary>
        /// The wire name keeps this spelling.
        /// </summary>
        [DataMember(Name = "IsAnonumous")] public bool IsAnonumous { get; set; }
        [DataMember(Name = "ServicebusNamespace")] public string ServicebusNamespace { get; set; }
        /// <summary>
        /// Without an explicit Name, the property name is used as the element name.
        /// </summary>
        [DataMember] public string ServiceType { get; set; }
        [DataMember] public string ServiceUrl { get; set; }
    }
}
