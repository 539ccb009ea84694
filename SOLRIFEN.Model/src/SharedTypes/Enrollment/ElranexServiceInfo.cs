/*
 * State of one service inside an Elranex application: running and cloud flags, an anonymous flag,
 * a Service Bus namespace, and the service type and URL.
 */
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment
{
    [DataContract(Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class ElranexServiceInfo
    {
        [DataMember(Name = "Name")]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "Running")]
        public bool Running
        {
            get;
            set;
        }

        [DataMember(Name = "CloudEnabled")]
        public bool CloudEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// The property and its wire name share this exact spelling, so renaming either one alone
        /// breaks the contract.
        /// </summary>
        [DataMember(Name = "IsAnonumous")]
        public bool IsAnonumous
        {
            get;
            set;
        }

        [DataMember(Name = "ServicebusNamespace")]
        public string ServicebusNamespace
        {
            get;
            set;
        }

        /// <summary>
        /// ServiceType and ServiceUrl have no explicit name, so their property names are their wire
        /// names.
        /// </summary>
        [DataMember]
        public string ServiceType { get; set; }

        [DataMember]
        public string ServiceUrl { get; set; }
    }
}
