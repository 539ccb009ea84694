using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    /// <summary>Colour choices of an item (GetColourLookup).</summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class colourlookupcontainer
    {
        [DataMember] public string InventColourId { get; set; }
        [DataMember] public string Name { get; set; }
    }

    /// <summary>Configuration choices of an item (GetConfigLookup).</summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class configlookupcontainer
    {
        [DataMember] public string ConfigId { get; set; }
        [DataMember] public string Name { get; set; }
    }

    /// <summary>Size choices of an item (GetSizeLookup).</summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class sizelookupcontainer
    {
        [DataMember] public string InventSizeId { get; set; }
        [DataMember] public string Name { get; set; }
    }

    /// <summary>A batch of an item with its dates, quantity and where it is stored (GetBatchLookUp).</summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class BatchLookupContainer
    {
        [DataMember] public string ItemId { get; set; }
        [DataMember] public string InventBatchId { get; set; }
        [DataMember] public DateTime ExpDate { get; set; }
        [DataMember] public DateTime CreatedDate { get; set; }
        [DataMember] public double Qty { get; set; }
        [DataMember] public locationdimcontainer Location { get; set; }

        public string DisplayLocation => Location?.DisplayLocation;
    }
}
