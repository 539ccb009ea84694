using System.Collections.Generic;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    /// <summary>
    /// An item with its dimensions; the lookup lists (colours, sizes, configs, batches, serials)
    /// are filled on the device and are not serialized.
    /// </summary>
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class itemdimcontainer : inventdimcontainer
    {
        [DataMember] public double Price { get; set; }
        [DataMember] public string Status { get; set; }

        public List<colourlookupcontainer> Colours { get; set; }
        public List<sizelookupcontainer> Sizes { get; set; }
        public List<configlookupcontainer> Configs { get; set; }
        public List<BatchLookupContainer> Batches { get; set; }
        public List<SerialLookupContainer> Serials { get; set; }

        /// <summary>Every required product dimension (config, colour, size) has a value.</summary>
        public bool DimValid =>
            !(IsConfigRequired && string.IsNullOrWhiteSpace(ConfigId)) &&
            !(IsColorRequired && string.IsNullOrWhiteSpace(InventColourId)) &&
            !(IsSizeRequired && string.IsNullOrWhiteSpace(InventSizeId));

        /// <summary>
        /// New item from any container; with includeLocation false the copy has no storage
        /// dimensions. Price, status and lookup lists are kept when src is an item.
        /// </summary>
        public static itemdimcontainer FromInventDimContainer(inventdimcontainer src, bool includeLocation = true)
        {
            var item = new itemdimcontainer();
            item.CopyItemFrom(src);
            if (includeLocation)
                item.ChangeLocation(src);
            if (src is itemdimcontainer i)
            {
                item.Price = i.Price; item.Status = i.Status;
                item.Colours = i.Colours; item.Sizes = i.Sizes; item.Configs = i.Configs; item.Batches = i.Batches; item.Serials = i.Serials;
            }
            return item;
        }

        /// <summary>Plain inventdimcontainer copy (item and location), as the service's inventdim parameters take it.</summary>
        public inventdimcontainer ToNewInventDimContainer()
        {
            var dim = new inventdimcontainer();
            dim.CopyItemFrom(this);
            dim.ChangeLocation(this);
            return dim;
        }
    }
}
