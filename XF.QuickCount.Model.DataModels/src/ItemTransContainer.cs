/*
 * Data contract for one item transaction row as the service sends it.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    /// <summary>One inventory transaction of an item (GetItemTransactions).</summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class ItemTransContainer
    {
        /// <summary>
        /// DataMember without a Name uses the property name as the element name, so renaming any of
        /// these properties changes the wire format.
        /// </summary>
        [DataMember] public string itemId { get; set; }
        [DataMember] public string itemName { get; set; }
        [DataMember] public double qty { get; set; }
        [DataMember] public string transtype { get; set; }
        [DataMember] public DateTime transDate { get; set; }
        [DataMember] public locationdimcontainer inventDimLocation { get; set; }

        /// <summary>
        /// "d" is the current culture's short date pattern, so the text depends on the device
        /// language.
        /// </summary>
        public string DisplayDate => transDate.ToString("d");
    }
}
