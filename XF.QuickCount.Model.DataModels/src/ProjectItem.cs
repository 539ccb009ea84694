/*
 * Project item that extends inventdimcontainer with a counted quantity and the colour, size and
 * config choices for the item. NewProjectItem builds one from an itemdimcontainer by copying its
 * ids, flags, names and on-hand quantity. SameItemValues decides whether another dimension set
 * names the same item variant and, optionally, the same place.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class ProjectItem : inventdimcontainer
    {
        /// <summary>
        /// Of the members added here, only Qty is serialized; IsComplete and the three lookup lists
        /// are not.
        /// </summary>
        [DataMember]
        public double Qty { get; set; }
        public bool IsComplete { get; set; }

        public List<colourlookupcontainer> Colours { get; set; }
        public List<sizelookupcontainer> Sizes { get; set; }
        public List<configlookupcontainer> Configs { get; set; }


        public static ProjectItem NewProjectItem(itemdimcontainer inventDimContainer)
        {
            if (inventDimContainer == null)
            {
                // A null source gives a null item rather than an empty one, so callers must check
                // the result.
                return null;
            }
            // Qty is not copied and stays 0, and IsComplete stays false.
            ProjectItem i = new ProjectItem();
            i.BatchId = inventDimContainer.BatchId;
            i.ConfigId = inventDimContainer.ConfigId;
            i.InventColourId = inventDimContainer.InventColourId;
            i.InventSizeId = inventDimContainer.InventSizeId;
            i.ItemId = inventDimContainer.ItemId;
            i.ItemName = inventDimContainer.ItemName;
            i.InventDimId = inventDimContainer.InventDimId;
            i.InventLocationId = inventDimContainer.InventLocationId;
            i.WMSLocationId = inventDimContainer.WMSLocationId;
            i.WMSPalletId = inventDimContainer.WMSPalletId;
            i.InventSiteId = inventDimContainer.InventSiteId;
            i.SerialId = inventDimContainer.SerialId;
            i.IsBatch = inventDimContainer.IsBatch;
            i.IsBatchRequired = inventDimContainer.IsBatchRequired;
            i.IsSerial = inventDimContainer.IsSerial;
            i.IsSerialRequired = inventDimContainer.IsSerialRequired;
            i.IsColor = inventDimContainer.IsColor;
            i.IsColorRequired = inventDimContainer.IsColorRequired;
            i.IsConfig = inventDimContainer.IsConfig;
            i.IsConfigRequired = inventDimContainer.IsConfigRequired;
            i.IsSize = inventDimContainer.IsSize;
            i.IsSizeRequired = inventDimContainer.IsSizeRequired;
            i.ColourName = inventDimContainer.ColourName;
            i.ConfigName = inventDimContainer.ConfigName;
            i.SizeName = inventDimContainer.SizeName;
            i.OnhandQty = inventDimContainer.OnhandQty;
            i.InventSiteId = inventDimContainer.InventSiteId;
            i.SiteName = inventDimContainer.SiteName;
            i.LocationName = inventDimContainer.LocationName;
            i.WMSLocationType = inventDimContainer.WMSLocationType;
            // The lookup lists are assigned by reference, so the new item and the source share the
            // same List instances, and a change through one is seen through the other.
            i.Colours = inventDimContainer.Colours;
            i.Configs = inventDimContainer.Configs;
            i.Sizes = inventDimContainer.Sizes;
            return i;
        }

        /// <summary>
        /// Unlike the other SameItemValues methods, the site check here depends on the argument.
        /// The site is compared only when dim carries a non-blank InventSiteId, and it is checked
        /// before warehouse and WMS location. With this site "S1" and dim site "", the site is
        /// skipped and only the location fields decide.
        /// </summary>
        public bool SameItemValues(inventdimcontainer dim, bool validateLocation = false)
        {
            if (dim == null)
            {
                return false;
            }

            if ((this.ItemId ?? string.Empty) != (dim.ItemId ?? string.Empty))
            {
                return false;
            }

            var result = false;

            // Once the item ids match, IsValidInventDimContainer must be true; otherwise the
            // method throws instead of returning false.
            if (!this.IsValidInventDimContainer)
            {
                throw new Exception("Invalid invent dim info");
            }

            result = (this.ConfigId ?? string.Empty) == (dim.ConfigId ?? string.Empty) && (this.InventColourId ?? string.Empty) == (dim.InventColourId ?? string.Empty) && (this.InventSizeId ?? string.Empty) == (dim.InventSizeId ?? string.Empty);

            if (validateLocation)
            {
                if (result && !string.IsNullOrWhiteSpace(dim.InventSiteId))
                {
                    result = (this.InventSiteId ?? string.Empty) == (dim.InventSiteId ?? string.Empty);
                }

                if (result)
                {
                    result = (this.InventLocationId ?? string.Empty) == (dim.InventLocationId ?? string.Empty) && (this.WMSLocationId ?? string.Empty) == (dim.WMSLocationId ?? string.Empty);
                }
            }


            return result;
        }
    }
}
