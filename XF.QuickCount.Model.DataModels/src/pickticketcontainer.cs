/*
 * Data contracts for a picking list header and its lines as the inventory service exchanges them.
 * Only the DataMember properties travel, so QtyDisplay is built on the device from the received
 * PickedQty and Qty.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    /// <summary>Picking list header; PickEmployee is who is picking it, blank when nobody is.</summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class pickticketcontainer
    {
        [DataMember] public string PickingListId { get; set; }
        [DataMember] public string DeliveryName { get; set; }
        [DataMember] public DateTime DeliveryDate { get; set; }
        [DataMember] public string PickEmployee { get; set; }
    }

    /// <summary>Picking list line.</summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class pickticketlinescontainer
    {
        [DataMember] public double Qty { get; set; }
        [DataMember] public double PickedQty { get; set; }

        /// <summary>
        /// With PickedQty 2 and Qty 5 this shows "2/5"; string.Format uses the current culture
        /// here, so 2.5 may appear as "2,5".
        /// </summary>
        public string QtyDisplay => string.Format("{0}/{1}", PickedQty, Qty);
    }
}
