/*
 * Serializable shipment request with carrier and product codes, a reference, an order number, a
 * printer name, and sender and receiver addresses.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [Serializable]
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class ShipmentContainer
    {
        [DataMember]
        public string PrinterName { get; set; }
        /// <summary>
        /// No DataMember sets a Name, so the serialized member names keep this exact casing, and
        /// renaming a property changes the contract.
        /// </summary>
        [DataMember]
        public string carrierCode { get; set; }
        [DataMember]
        public string productCode { get; set; }
        [DataMember]
        public string reference { get; set; }
        [DataMember]
        public string orderNum { get; set; }
        [DataMember]
        public AddressContainer sender { get; set; }
        [DataMember]
        public AddressContainer receiver { get; set; }
    }
}
