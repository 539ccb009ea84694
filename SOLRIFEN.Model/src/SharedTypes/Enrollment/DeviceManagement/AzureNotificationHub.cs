/*
 * Connection details for an Azure Notification Hub: hub name, endpoint, and two name-and-key
 * pairs, one general and one for listening. All of them are data members, so the keys travel in
 * every serialized EnrollmentSetup that carries a hub.
 */
using System;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.SharedTypes.Enrollment.DeviceManagement
{
    [DataContract(Namespace = SOLRIFEN.Model.WcfHelper.WCFSERVICE_NAMESPACE_ENROLLMENT)]
    public class AzureNotificationHub
    {

        public AzureNotificationHub()
        {
        }
        [DataMember(Name = "ID")]
        public Guid ID
        {
            get;
            set;
        }
        [DataMember]
        public string HubName { get; set; }
        [DataMember]
        public string EndPoint { get; set; }
        [DataMember]
        public string SharedAccessKeyName { get; set; }
        [DataMember]
        public string SharedAccessKey { get; set; }
        [DataMember]
        public string SharedAccessListenKeyName { get; set; }
        [DataMember]
        public string SharedAccessListenKey { get; set; }
    }
}
