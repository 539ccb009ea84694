/*
 * Serial number lookup entry with its serial id, name and item id.
 */
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class SerialLookupContainer
    {
        [DataMember]
        public string InventSerialId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        /// <summary>
        /// Qty has no DataMember, so it is never serialized and has to be set locally.
        /// </summary>
        public double Qty { get; set; }
    }
}
