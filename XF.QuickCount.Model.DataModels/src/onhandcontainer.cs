using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    /// <summary>
    /// One on-hand line: the quantity of an item variant (config, colour, size, batch, serial) at
    /// one location. Counting sends the line back with the counted Qty.
    /// </summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class onhandcontainer
    {
        [DataMember] public string ItemId { get; set; }
        [DataMember] public string ItemName { get; set; }
        [DataMember] public string InventConfigId { get; set; }
        [DataMember] public string InventColorId { get; set; }
        [DataMember] public string InventSizeId { get; set; }
        [DataMember] public string InventBatchId { get; set; }
        [DataMember] public string InventSerialId { get; set; }
        [DataMember] public string InventSiteId { get; set; }
        [DataMember] public string SiteName { get; set; }
        [DataMember] public string InventLocationId { get; set; }
        [DataMember] public string LocationName { get; set; }
        [DataMember] public string WMSLocationId { get; set; }
        [DataMember] public string WMSLocationType { get; set; }
        [DataMember] public string WMSPalletId { get; set; }
        [DataMember] public double Qty { get; set; }
        [DataMember] public double QtyReserved { get; set; }
        [DataMember] public DateTime LastCounted { get; set; }
        /// <summary>A count of this line is open (counted, not yet posted).</summary>
        [DataMember] public bool OpenCount { get; set; }
        [DataMember] public byte[] Image { get; set; }

        public string DisplayDimensions => inventdimcontainer.Compose(" / ", InventConfigId, InventColorId, InventSizeId, InventBatchId, InventSerialId);
        public string DisplayLocationName => string.IsNullOrWhiteSpace(LocationName) ? InventLocationId : LocationName;

        /// <summary>Warehouse/WMS location/pallet, led by the site when includeSite is set.</summary>
        public string GetComposedLocation(bool includeSite) =>
            inventdimcontainer.Compose("/", includeSite ? InventSiteId : null, InventLocationId, WMSLocationId, WMSPalletId);

        /// <summary>
        /// Same item variant (item id, config, colour, size, batch, serial) at the same warehouse and
        /// WMS location, null equal to empty; the site is compared only when this line has one.
        /// </summary>
        public bool SameItemValues(itemdimcontainer item, locationdimcontainer location)
        {
            bool same(string a, string b) => (a ?? string.Empty) == (b ?? string.Empty);
            return same(ItemId, item.ItemId) && same(InventConfigId, item.ConfigId) && same(InventColorId, item.InventColourId)
                && same(InventSizeId, item.InventSizeId) && same(InventBatchId, item.BatchId) && same(InventSerialId, item.SerialId)
                && same(InventLocationId, location.InventLocationId) && same(WMSLocationId, location.WMSLocationId)
                && (string.IsNullOrWhiteSpace(InventSiteId) || same(InventSiteId, location.InventSiteId));
        }
    }
}
