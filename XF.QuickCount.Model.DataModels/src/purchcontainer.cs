/*
 * Serializable purchase order header with order account, delivery date, reference and note fields.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [DataContract(Namespace="http://valnelio.brirerio.com/schemas")]
    public class purchcontainer
    {
        [DataMember]
        public string PurchId { get; set; }
        [DataMember]
        public string OrderAccount { get; set; }
        [DataMember]
        public string OrderAccountName { get; set; }
        [DataMember]
        public DateTime DeliveryDate { get; set; }
        [DataMember]
        public string ReqNummer { get; set; }
        [DataMember]
        public string OurRef { get; set; }
        [DataMember]
        public string Note { get; set; }

        /// <summary>
        /// Lists and pickers that show the object through ToString display the purchase id; a null
        /// PurchId yields null.
        /// </summary>
        public override string ToString()
        {
            return this.PurchId;
        }
    }
}
