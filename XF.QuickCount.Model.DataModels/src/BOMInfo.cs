using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    /// <summary>
    /// One line of an item's bill of materials: the component, its quantity per QtySerie units and
    /// its type ("item", "bom" or "service").
    /// </summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class BOMInfo
    {
        [DataMember] public itemdimcontainer Item { get; set; }
        [DataMember] public double Qty { get; set; }
        [DataMember] public double QtySerie { get; set; }
        [DataMember] public string UnitName { get; set; }
        [DataMember] public string ItemType { get; set; }
    }
}
