/*
 * Serializable purchase order line with ordered and remaining quantities, item and location
 * dimensions, serial and batch numbers, and QuantineInfo and ProjectPurch data. The two
 * SameItemValues overloads decide whether a scanned item, and optionally its location, matches the
 * line. IsComplete and QtyDisplay report progress from QtyOrdered and RemainPurchPhysical, and the
 * InventDim strings format the dimensions for display.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace XF.QuickCount.Model.DataModels
{
    [Serializable]
    [DataContract(Namespace = "http://valnelio.brirerio.com/schemas")]
    public class purchlinecontainer
    {
        [DataMember]
        public QuantineInfo QuantineInfo { get; set; }

        [DataMember]
        public string PurchId { get; set; }
        [DataMember]
        public string ProjId { get; set; }
        [DataMember]
        public string UnitId { get; set; }
        [DataMember]
        public DateTime DlvDate { get; set; }
        [DataMember]
        public double LineNo { get; set; }
        [DataMember]
        public string ItemId { get; set; }
        [DataMember]
        public double QtyOrdered { get; set; }
        [DataMember]
        public double PurchReceivedNow { get; set; }
        [DataMember]
        public double RemainPurchPhysical { get; set; }
        [DataMember]
        public string InventTransId { get; set; }
        [DataMember]
        public List<string> SerialNumbers { get; set; }
        [DataMember]
        public List<string> BatchNumbers { get; set; }
        [DataMember]
        public itemdimcontainer ItemDim { get; set; }
        [DataMember]
        public locationdimcontainer LocationDim { get; set; }
        [DataMember]
        public bool CanBeClosed { get; set; }

        [DataMember]
        public ProjectPurch ProjectPurch { get; set; }

        /// <summary>
        /// Received, QtyToReceivePlusQtyReceived and Scanned are not serialized. They exist only on
        /// the local copy and are false or 0 after deserialization.
        /// </summary>
        public bool Received { get; set; }
        public double QtyToReceivePlusQtyReceived { get; set; }
        public bool Scanned { get; set; }

        /// <summary>
        /// Reads LocationDim directly, so it throws NullReferenceException when LocationDim is
        /// null; output looks like "Location: WH1/A-01/P7".
        /// </summary>
        public string InventDimBrief => $"Location: {this.LocationDim.InventLocationId}/{this.LocationDim.WMSLocationId}/{this.LocationDim.WMSPalletId}";
        /// <summary>
        /// Also needs ItemDim to be non-null, and adds a second line in the form "Item:
        /// id/config/size/colour".
        /// </summary>
        public string InventDimFull => $"Location: {this.LocationDim.InventLocationId}/{this.LocationDim.WMSLocationId}/{this.LocationDim.WMSPalletId}\nItem: {this.ItemDim.ItemId}/{this.ItemDim.ConfigId}/{this.ItemDim.InventSizeId}/{this.ItemDim.InventColourId}";

        /// <summary>
        /// ItemId is compared with the line's own ItemId, not ItemDim.ItemId. After that, a null
        /// ItemDim throws, and with matchLocation a null LocationDim throws too. Warehouse, WMS
        /// location and site are read from the same dim argument.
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

            if (this.ItemDim == null)
            {
                throw new Exception("Invalid item dim info");
            }

            result = (this.ItemDim.ConfigId ?? string.Empty) == (dim.ConfigId ?? string.Empty) && (this.ItemDim.InventColourId ?? string.Empty) == (dim.InventColourId ?? string.Empty) && (this.ItemDim.InventSizeId ?? string.Empty) == (dim.InventSizeId ?? string.Empty);

            if (matchLocation)
            {
                if (this.LocationDim == null)
                {
                    throw new Exception("Invalid location dim info");
                }
                result = result && (this.LocationDim.InventLocationId ?? string.Empty) == (dim.InventLocationId ?? string.Empty) && (this.LocationDim.WMSLocationId ?? string.Empty) == (dim.WMSLocationId ?? string.Empty);

                // The site counts only when the line has one, so a line with a blank site accepts
                // any site in dim.
                if (result && !string.IsNullOrWhiteSpace(this.LocationDim.InventSiteId))
                {
                    result = (this.LocationDim.InventSiteId ?? string.Empty) == (dim.InventSiteId ?? string.Empty);
                }
            }

            return result;
        }

        /// <summary>
        /// Same rule, with location values taken from loc. loc is read only when matchLocation is
        /// true and the item values agree, and it must not be null in that case.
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

            if (this.ItemDim == null)
            {
                throw new Exception("Invalid item dim info");
            }

            result = (this.ItemDim.ConfigId ?? string.Empty) == (dim.ConfigId ?? string.Empty) && (this.ItemDim.InventColourId ?? string.Empty) == (dim.InventColourId ?? string.Empty) && (this.ItemDim.InventSizeId ?? string.Empty) == (dim.InventSizeId ?? string.Empty);

            if (matchLocation)
            {
                if (this.LocationDim == null)
                {
                    throw new Exception("Invalid location dim info");
                }
                result = result && (this.LocationDim.InventLocationId ?? string.Empty) == (loc.InventLocationId ?? string.Empty) && (this.LocationDim.WMSLocationId ?? string.Empty) == (loc.WMSLocationId ?? string.Empty);

                if (result && !string.IsNullOrWhiteSpace(this.LocationDim.InventSiteId))
                {
                    result = (this.LocationDim.InventSiteId ?? string.Empty) == (loc.InventSiteId ?? string.Empty);
                }
            }

            return result;
        }

        /// <summary>
        /// Uses exact equality, so only a remainder of exactly zero counts as complete.
        /// </summary>
        public bool IsComplete => this.RemainPurchPhysical == 0;

        /// <summary>
        /// Both values are cast to decimal before subtracting: ordered 10 with 2.5 remaining shows
        /// "7.5/10". A NaN or infinite quantity makes the cast throw OverflowException.
        /// </summary>
        public string QtyDisplay => string.Format("{0}/{1}", (decimal)this.QtyOrdered - (decimal)this.RemainPurchPhysical, this.QtyOrdered);
    }
}
