/*
 * Serializable set of a purchase id, a receive date, a packing slip id and image bytes, sent
 * together as one data contract.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class receivepostparams
    {
        [DataMember]
        public string PurchId { get; set; }
        [DataMember]
        public DateTime ReceiveDate { get; set; }

        [DataMember]
        public string PackingSlipId { get; set; }
        [DataMember]
        public byte[] Image { get; set; }
    }
}
