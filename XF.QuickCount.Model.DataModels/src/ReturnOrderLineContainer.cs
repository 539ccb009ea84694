/*
 * Serializable return order line holding item and location dimensions, a note, optional image
 * bytes, a quantity and a line number. It also checks whether a scanned item and location match
 * the line.
 */
using System;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [Serializable]
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class ReturnOrderLineContainer
    {
        [DataMember]
        public itemdimcontainer Item { get; set; }
        [DataMember]
        public locationdimcontainer Location { get; set; }

        [DataMember]
        public string Note { get; set; }
        [DataMember]
        public byte[] Image { get; set; }
        [DataMember]
        public double Qty { get; set; }
        [DataMember]
        public int LineNo { get; set; }

        /// <summary>
        /// IsScanned is not serialized, so it is false on each deserialized line.
        /// </summary>
        public bool IsScanned { get; set; }

        public bool SameItemValues(inventdimcontainer dim, locationdimcontainer location)
        {
            // Any missing part on either side gives false; unlike the other SameItemValues
            // methods, this one never throws.
            if (dim == null || location == null || this.Item == null || this.Location == null)
            {
                return false;
            }

            if ((this.Item.ItemId ?? string.Empty) != (dim.ItemId ?? string.Empty))
            {
                return false;
            }

            // All six fields are always compared, site included, with null and empty treated as
            // equal: item "A" with site null against item "A" with site "" still matches.
            if ((this.Item.ConfigId ?? string.Empty) == (dim.ConfigId ?? string.Empty) &&
                (this.Item.InventColourId ?? string.Empty) == (dim.InventColourId ?? string.Empty) &&
                (this.Item.InventSizeId ?? string.Empty) == (dim.InventSizeId ?? string.Empty) &&
                (this.Location.InventSiteId ?? string.Empty) == (location.InventSiteId ?? string.Empty) &&
                (this.Location.InventLocationId ?? string.Empty) == (location.InventLocationId ?? string.Empty) &&
                (this.Location.WMSLocationId ?? string.Empty) == (location.WMSLocationId ?? string.Empty))
            {
                return true;
            }

            return false;
        }
    }
}
