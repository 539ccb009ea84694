/*
 * Serializable production line that tracks released, picked and returned quantities for one item
 * and decides whether a scanned item matches the line. QtyDisplay, QtyReturnDisplay and
 * RemainingQty are all derived from ReleasedQty and PickedQty. ValidUpdateAmount checks a new
 * amount against RemainingQty. The two SameItemValues overloads apply the same matching rule,
 * taking location values either from the inventory dimension itself or from a separate location
 * container.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Model.Tools;

namespace XF.QuickCount.Model.DataModels
{
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class ProductionLine
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string UniqueProductionId { get; set; }
        [DataMember]
        public string ProductionId { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        [DataMember]
        public string ItemName { get; set; }
        [DataMember]
        public double PickedQty { get; set; }
        [DataMember]
        public double ReturnQty { get; set;}
        [DataMember]
        public double ReleasedQty { get; set; }
        [DataMember]
        public List<string> SerialNumbers { get; set; }
        [DataMember]
        public int SortCode { get; set;}
        [DataMember]
        public inventdimcontainer InventDim { get; set; }

        /// <summary>
        /// Scanned, Consumed and Returned carry no DataMember, so they are not part of the
        /// serialized contract and are false on each deserialized instance.
        /// </summary>
        public bool Scanned { get; set; }
        public bool Consumed { get; set; }
        public bool Returned { get; set; }

        /// <summary>
        /// Released 10 and picked 4 show as "10/4"; QtyReturnDisplay puts the same two numbers the
        /// other way round, "4/10".
        /// </summary>
        public string QtyDisplay => string.Format("{0}/{1}", this.ReleasedQty, this.PickedQty);
        public string QtyReturnDisplay => string.Format("{0}/{1}", this.PickedQty, this.ReleasedQty);
        /// <summary>
        /// Goes negative when more has been picked than released, for example 10 − 12 = −2.
        /// </summary>
        public double RemainingQty => this.ReleasedQty - this.PickedQty;

        public bool ValidUpdateAmount(double qty)
        {
            // An amount equal to the remainder passes: with 6 remaining, 6 is valid and 6.5 is
            // not.
            return qty <= this.RemainingQty;
        }

        /// <summary>
        /// A null argument or a different ItemId returns false before InventDim is checked, so the
        /// exception only fires for a line whose item matches. Null and empty ids count as equal
        /// throughout.
        /// </summary>
        public bool SameItemValues(inventdimcontainer dim, bool matchLocation = false)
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

            if (this.InventDim == null)
            {
                throw new Exception("Invalid invent dim info");
            }

            result = (this.InventDim.ConfigId ?? string.Empty) == (dim.ConfigId ?? string.Empty) && (this.InventDim.InventColourId ?? string.Empty) == (dim.InventColourId ?? string.Empty) && (this.InventDim.InventSizeId ?? string.Empty) == (dim.InventSizeId ?? string.Empty);

            if (matchLocation)
            {
                result = result && (this.InventDim.InventLocationId ?? string.Empty) == (dim.InventLocationId ?? string.Empty) && (this.InventDim.WMSLocationId ?? string.Empty) == (dim.WMSLocationId ?? string.Empty);

                // The site is compared only when this line has one. A line with a blank
                // InventSiteId matches any site, while a line with site "S1" rejects a dim that
                // has none.
                if (result && !Util.IsNullOrWhiteSpace(this.InventDim.InventSiteId))
                {
                    result = (this.InventDim.InventSiteId ?? string.Empty) == (dim.InventSiteId ?? string.Empty);
                }
            }

            return result;
        }

        /// <summary>
        /// Same rule as the overload above, but warehouse, WMS location and site come from loc. loc
        /// is read only when matchLocation is true and the item values already agree, and it must
        /// be non-null in that case.
        /// </summary>
        public bool SameItemValues(itemdimcontainer dim, locationdimcontainer loc, bool matchLocation = false)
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

            if (this.InventDim == null)
            {
                throw new Exception("Invalid invent dim info");
            }

            result = (this.InventDim.ConfigId ?? string.Empty) == (dim.ConfigId ?? string.Empty) && (this.InventDim.InventColourId ?? string.Empty) == (dim.InventColourId ?? string.Empty) && (this.InventDim.InventSizeId ?? string.Empty) == (dim.InventSizeId ?? string.Empty);

            if (matchLocation)
            {
                result = result && (this.InventDim.InventLocationId ?? string.Empty) == (loc.InventLocationId ?? string.Empty) && (this.InventDim.WMSLocationId ?? string.Empty) == (loc.WMSLocationId ?? string.Empty);

                if (result && !Util.IsNullOrWhiteSpace(this.InventDim.InventSiteId))
                {
                    result = (this.InventDim.InventSiteId ?? string.Empty) == (loc.InventSiteId ?? string.Empty);
                }
            }

            return result;
        }
    }
}
