/*
 * Holds one set of inventory dimensions from the service and derives display strings and validity
 * checks from them. The display properties join non-blank parts through Compose and prefer a
 * dimension's name over its id. ChangeLocation and CopyItemFrom each overwrite one group of
 * fields: storage, or item, product and tracking. This lets a container take its place from one
 * lookup and its item from another without either clearing the other group. The KnownType
 * attributes let the serializer accept itemdimcontainer and locationdimcontainer where this type
 * is declared.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    /// <summary>
    /// Inventory dimensions of an item and/or a location as the service sends them: item, product
    /// dimensions (config, colour, size), tracking (batch, serial) and storage (site, warehouse,
    /// WMS location, pallet). A barcode lookup answers one of these.
    /// </summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    [KnownType(typeof(itemdimcontainer))]
    [KnownType(typeof(locationdimcontainer))]
    public class inventdimcontainer
    {
        [DataMember] public string ItemId { get; set; }
        [DataMember] public string ItemName { get; set; }
        [DataMember] public string InventDimId { get; set; }
        [DataMember] public string UnitId { get; set; }
        [DataMember] public string DefaultPickWmsLocationId { get; set; }
        [DataMember] public double DefaultQty { get; set; }
        [DataMember] public double OnhandQty { get; set; }
        [DataMember] public byte[] Image { get; set; }
        [DataMember] public string ConfigId { get; set; }
        [DataMember] public string ConfigName { get; set; }
        [DataMember] public string InventColourId { get; set; }
        [DataMember] public string ColourName { get; set; }
        [DataMember] public string InventSizeId { get; set; }
        [DataMember] public string SizeName { get; set; }
        [DataMember] public string BatchId { get; set; }
        /// <summary>
        /// Not nullable, so a container whose batch date the service did not send holds
        /// DateTime.MinValue.
        /// </summary>
        [DataMember] public DateTime BatchExp { get; set; }
        [DataMember] public string SerialId { get; set; }
        [DataMember] public bool IsConfig { get; set; }
        [DataMember] public bool IsConfigRequired { get; set; }
        [DataMember] public bool IsColor { get; set; }
        [DataMember] public bool IsColorRequired { get; set; }
        [DataMember] public bool IsSize { get; set; }
        [DataMember] public bool IsSizeRequired { get; set; }
        [DataMember] public bool IsBatch { get; set; }
        [DataMember] public bool IsBatchRequired { get; set; }
        [DataMember] public bool IsSerial { get; set; }
        [DataMember] public bool IsSerialRequired { get; set; }
        [DataMember] public string InventSiteId { get; set; }
        [DataMember] public string SiteName { get; set; }
        [DataMember] public string InventLocationId { get; set; }
        [DataMember] public string LocationName { get; set; }
        [DataMember] public string WMSLocationId { get; set; }
        [DataMember] public string WMSLocationType { get; set; }
        [DataMember] public string WMSPalletId { get; set; }

        /// <summary>An item was resolved (a location barcode answers no item id).</summary>
        public bool IsItem => !string.IsNullOrWhiteSpace(ItemId);

        /// <summary>The barcode resolved to an item or to a warehouse location.</summary>
        public bool IsValidInventDimContainer => IsItem || !string.IsNullOrWhiteSpace(InventLocationId);

        /// <summary>
        /// Null or blank for a location-only container, since it is just the item id.
        /// </summary>
        public string Subtitle => ItemId;
        /// <summary>
        /// Example: ConfigName blank with ConfigId "C1", ColourName "Red", size and batch blank,
        /// SerialId "S9" gives "C1 / Red / S9".
        /// </summary>
        public string DisplayDimensions => Compose(" / ", NameOrId(ConfigName, ConfigId), NameOrId(ColourName, InventColourId), NameOrId(SizeName, InventSizeId), BatchId, SerialId);
        /// <summary>
        /// Leaves out the site; DisplayComposedLocation is the same chain with InventSiteId in
        /// front.
        /// </summary>
        public string DisplayLocation => Compose("/", InventLocationId, WMSLocationId, WMSPalletId);
        public string DisplayComposedLocation => Compose("/", InventSiteId, InventLocationId, WMSLocationId, WMSPalletId);

        /// <summary>
        /// Returns the id even when it is blank too, and Compose then drops that part.
        /// </summary>
        static string NameOrId(string name, string id) => string.IsNullOrWhiteSpace(name) ? id : name;

        /// <summary>Joins the non-blank parts, e.g. ("/", "WH1", "", "A-01") gives "WH1/A-01".</summary>
        internal static string Compose(string separator, params string[] parts) =>
            string.Join(separator, parts.Where(p => !string.IsNullOrWhiteSpace(p)));

        /// <summary>Replaces the storage dimensions (site, warehouse, WMS location, pallet) with those of location.</summary>
        public void ChangeLocation(inventdimcontainer location)
        {
            // A null location throws NullReferenceException here, before any field changes. Names
            // are copied along with ids, so a blank name in location clears the old name.
            InventSiteId = location.InventSiteId;
            SiteName = location.SiteName;
            InventLocationId = location.InventLocationId;
            LocationName = location.LocationName;
            WMSLocationId = location.WMSLocationId;
            WMSLocationType = location.WMSLocationType;
            // Item and product fields stay untouched, so the result pairs this container's item
            // with the other container's place.
            WMSPalletId = location.WMSPalletId;
        }

        /// <summary>Copies the item, product and tracking dimensions of src onto this container.</summary>
        internal void CopyItemFrom(inventdimcontainer src)
        {
            // Every item-side field is overwritten, blanks included, and the storage fields
            // handled by ChangeLocation keep their values.
            ItemId = src.ItemId; ItemName = src.ItemName; InventDimId = src.InventDimId; UnitId = src.UnitId;
            // The Image array is assigned by reference, so both containers share the same bytes
            // afterwards.
            DefaultPickWmsLocationId = src.DefaultPickWmsLocationId; DefaultQty = src.DefaultQty; OnhandQty = src.OnhandQty; Image = src.Image;
            ConfigId = src.ConfigId; ConfigName = src.ConfigName; InventColourId = src.InventColourId; ColourName = src.ColourName;
            // BatchExp is copied with BatchId, so the date always belongs to the copied batch.
            InventSizeId = src.InventSizeId; SizeName = src.SizeName; BatchId = src.BatchId; BatchExp = src.BatchExp; SerialId = src.SerialId;
            IsConfig = src.IsConfig; IsConfigRequired = src.IsConfigRequired; IsColor = src.IsColor; IsColorRequired = src.IsColorRequired;
            IsSize = src.IsSize; IsSizeRequired = src.IsSizeRequired; IsBatch = src.IsBatch; IsBatchRequired = src.IsBatchRequired;
            IsSerial = src.IsSerial; IsSerialRequired = src.IsSerialRequired;
        }
    }
}
