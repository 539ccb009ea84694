/*
 * Serializable receiving record that bundles an item's dimensions and location with sales and
 * purchase ids, customer and vendor names, a vendor id, a delivery date, a quantity and a
 * reference. It holds data only and does not check which of these fields are filled.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    

    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class ReceivingInfo
    {
        [DataMember]
        public itemdimcontainer Item { get; set; }

        [DataMember]
        public locationdimcontainer Location { get; set; }

        [DataMember]
        public string SalesId { get; set; }

        [DataMember]
        public string PurchId { get; set; }

        [DataMember]
        public string CustomerName { get; set;}

        [DataMember]
        public string VendorName { get; set;}

        [DataMember]
        public DateTime DeliveryDate { get; set; }

        [DataMember]
        public double Qty { get; set; }
        [DataMember]
        public string Reference { get; set; }
        [DataMember]
        public string VendorId { get; set; }
    }
}
