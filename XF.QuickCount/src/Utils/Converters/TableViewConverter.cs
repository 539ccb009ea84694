/*
 * Turns warehouse data containers (locations, item dimension sets, on-hand lines, pick, purchase
 * and production lines, reservations, BOM lines, receiving and production-pick records) into lists
 * of row objects for Xamarin.Forms table views. Each wrapper method, such as
 * GetTableViewItemValues or the transfer variants, picks between a builder that adds chooser rows
 * from the item's lookup lists and a builder that adds plain text rows. Some wrappers then set
 * each row's swipe flag from its section. The class holds no fields, so every call builds a new
 * list. Row pictures are attached as stream factories over the container's byte array and read
 * only when the image loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Xamarin.Forms;
using Model.Tools;
using XF.QuickCount.ViewModels;
using XF.QuickCount.Model.Table;
using static XF.QuickCount.Model.Constants.Constants;
using SOLRIFEN.Tools;
using static SOLRIFEN.Tools.TranslationService;
using Shell.PCL.UIComponents.ObjChooser;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.Model.Constants;
using System.Globalization;

namespace XF.QuickCount.Utils.Converters
{
    /// <summary>
    /// Extension methods that turn warehouse containers into row objects for the list screens,
    /// setting icon, section, chooser items and swipe or edit flags per row.
    /// </summary>
    public static class TableViewConverter
    {
        /// <summary>
        /// Builds one row per filled location level, in the order site, warehouse location, WMS
        /// location, pallet; blank ids are skipped, and a null location gives an empty list.
        /// </summary>
        public static List<TableViewItem> GetTableViewLocationValues(this inventdimcontainer location)
        {
            // Each location level is tested on its own and rows are appended in a fixed order. A
            // location that has only a WMS location id and a pallet id gives two rows, WMS then
            // pallet, with no site or warehouse row above them.
            var list = new List<TableViewItem>();
            if (location != null)
            {
                if (!string.IsNullOrWhiteSpace(location.InventSiteId))
                {
                    // Every location row is given the whole location container rather than just
                    // its own id, so all four rows refer to the same object and a handler gets the
                    // full location whichever level is tapped.
                    var site = new TableViewItem(location.SiteName, location.InventSiteId, Icon_Inventory_Site, location, null, "Location");
                    list.Add(site);
                }

                if (!string.IsNullOrWhiteSpace(location.InventLocationId))
                {
                    // The warehouse row shows LocationName as its main text and InventLocationId
                    // as its second text, the same name-then-id pattern as the site row above.
                    var loc = new TableViewItem(location.LocationName, location.InventLocationId, Icon_Inventory_Location, location, null, "Location");
                    list.Add(loc);
                }

                if (!string.IsNullOrWhiteSpace(location.WMSLocationId))
                {
                    // The WMS row takes its main text from WMSLocationType, not from a name field
                    // as the site and warehouse rows do, and shows the WMS location id beside it.
                    var wmsLoc = new TableViewItem(location.WMSLocationType, location.WMSLocationId, Icon_Inventory_WmsLocation, location, null, "Location");
                    list.Add(wmsLoc);
                }

                if (!string.IsNullOrWhiteSpace(location.WMSPalletId))
                {
                    // No pallet name is read, so the pallet id becomes the main text and the
                    // second text is empty.
                    var wmsPall = new TableViewItem(location.WMSPalletId, string.Empty, Icon_Inventory_Pallet, location, null, "Location");
                    list.Add(wmsPall);
                }
            }

            // Location rows are never swipeable here, whatever the constructor set.
            foreach (var item in list)
            {
                item.AllowSwipping = false;
            }

            return list;
        }

        /// <summary>
        /// One row per on-hand line in the translated on-hand section; a null input gives an empty
        /// list.
        /// </summary>
        public static List<OnHandTableViewItem> GetOnhandItemTableViewValues(this List<onhandcontainer> onhand)
        {
            var list = new List<OnHandTableViewItem>();
            if (onhand != null)
            {
                // Select keeps the order of the input list, and AddRange enumerates it at once, so
                // every row is built during this call. A null element in the list throws inside
                // the lambda and no partial list is returned.
                list.AddRange(onhand.Select(item =>
                {
                    var meta = item.DisplayDimensions;
                    // GetComposedLocation(true) supplies the location text, which is the first
                    // constructor argument, placed ahead of the title.
                    var loc = item.GetComposedLocation(true);
                    // The title joins the item id and name with a period and a space, e.g. item id
                    // 1001 named Bolt gives "1001. Bolt".
                    var title = item.ItemId + ". " + item.ItemName;
                    // The quantity uses its type's own ToString with no format string, so the
                    // number shown follows the current culture's default formatting.
                    var value = item.Qty.ToString();
                    // An open count gets a checkmark image named here as a literal file name;
                    // every other line gets the box icon constant.
                    var image = item.OpenCount ? "ic_checkmark.png" : Icon_Inventory_Box;
                    var container = item;
                    // The section name is translated again for each row, so all rows of one call
                    // carry the same section text in the current language.
                    var section = TranslationService.Translated(OnhandSectionName);
                    var onhandItem = new OnHandTableViewItem(loc, title, value, image, container, Aspect.AspectFit, null, null, section, meta, false, false);
                    // The null test comes before the length test, so a null Image never reaches
                    // Length; both a null and a zero-length array leave the icon chosen above.
                    if (item.Image != null && item.Image.Length > 0)
                    {
                        // The stream is created inside the factory so each image load gets a fresh
                        // MemoryStream over the same byte array; an empty or null array keeps the
                        // icon.
                        onhandItem.ImageSource = ImageSource.FromStream(() =>
                        {
                            // The lambda captures item, so the bytes are read from item.Image when
                            // the image is loaded rather than when the row is built.
                            return new MemoryStream(item.Image);
                        }
                       );
                    }
                    // Swipe and edit are only offered for rows in the on-hand section that are not
                    // an open count; an item with OpenCount set shows the checkmark and stays
                    // read-only.
                    onhandItem.AllowSwipping = onhandItem.IsOnHandSection && !item.OpenCount;
                    onhandItem.AllowEdit = onhandItem.IsOnHandSection && !item.OpenCount;
                    return onhandItem;
                }));
            }

            // The result is never null: a null input leaves the empty list created at the start of
            // the method.
            return list;
        }

        /// <summary>
        /// Chooses between the dimension-chooser layout and the plain layout, then applies the
        /// swipe rule to every row.
        /// </summary>
        public static List<TableViewItem> GetTableViewItemValues(this itemdimcontainer itemDim, bool useDimensions = false, bool useDisclosureButton = true, bool allowSwipping = true)
        {
            // On the dimensions path itemDim.Colours and the other lookup lists are read before
            // the call, so a null itemDim throws here when useDimensions is true. The plain path
            // instead returns an empty list for a null item.
            var list = useDimensions
                ? GetItemValuesWithDimensions(itemDim, itemDim.Colours, itemDim.Sizes, itemDim.Configs, itemDim.Batches, useDisclosureButton)
                : GetTableViewItemValuesNoDimensions(itemDim);
            foreach (var item in list)
            {
                // Only rows with a blank Section can be swiped. Every row built here carries a
                // section name ("Items", "Item" or ItemSectionName), so swiping stays off unless
                // those constructors ignore or clear the section.
                item.AllowSwipping = allowSwipping && string.IsNullOrWhiteSpace(item.Section);
            }

            return list;
        }

        /// <summary>
        /// Builds the item row followed by optional colour, size, config, batch, serial and pallet
        /// rows, each tied to itemDim so a selection can be written back to it.
        /// </summary>
        public static List<TableViewItem> GetItemValuesWithDimensions(this itemdimcontainer itemDim, List<colourlookupcontainer> colours, List<sizelookupcontainer> sizes, List<configlookupcontainer> configs, List<BatchLookupContainer> batches, bool useDisclosureButton)
        {
            // Everything from the labels to the pallet row is inside one try, including the
            // chooser lambdas that ToList runs at once, so a failure in any row discards the whole
            // partial list.
            try
            {
                    // RegionInfo.CurrentRegion, the current culture's region, gives the currency
                    // symbol; a price of 12.5 under a region whose symbol is EUR gives " (12.5
                    // EUR)". A price of zero or less adds no label.
                    var region = RegionInfo.CurrentRegion;
                var priceLabel = itemDim.Price > 0 ? " (" + itemDim.Price.ToString() + " " + region.ISOCurrencySymbol + ")" : "";
                // The status goes on its own line below the id and price, prefixed by the
                // translated "Status "; a blank status adds nothing, so the detail is then only
                // the id and price label.
                var statusLabel = !Util.IsNullOrWhiteSpace(itemDim.Status) ? "\n" + TranslationService.Translated("Status ") + itemDim.Status : "";
                var list = new List<TableViewItem>();
                // The right-hand detail prefers the unit; without a unit it shows the default pick
                // WMS location on a second line, otherwise nothing. The last flag is true only
                // when a unit is present.
                var itemSec = new TableViewItem(itemDim.ItemName, itemDim.ItemId + priceLabel + statusLabel, Icon_Inventory_Item, itemDim, null, "Items", !Util.IsNullOrWhiteSpace(itemDim.UnitId) ? itemDim.UnitId : !Util.IsNullOrWhiteSpace(itemDim.DefaultPickWmsLocationId) ? TranslationService.Translated("Default\n") + itemDim.DefaultPickWmsLocationId : "", !Util.IsNullOrWhiteSpace(itemDim.UnitId));
                // The picture replaces the item icon only when the item carries bytes; the factory
                // reads itemDim.Image again each time the image source opens a stream.
                if (itemDim.Image != null && itemDim.Image.Length > 0)
                {
                    itemSec.ImageSource = ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(itemDim.Image);
                    }
                   );
                }
                // The item row is always the first row. Every row after it is optional and, when
                // present, comes in the order colour, size, config, batch, serial, pallet.
                list.Add(itemSec);
                if ((colours != null && colours.Any()) || !string.IsNullOrWhiteSpace(itemDim.InventColourId))
                {
                    // The chooser row appears when there are colour choices or the item already
                    // has a colour. With no list the count falls back to 1, e.g. colours null and
                    // InventColourId "RED" gives "Colors (1)". An empty but non-null list gives
                    // "Colors (0)".
                    var colourContainer = new TableViewItemExtended(!string.IsNullOrWhiteSpace(itemDim.ColourName) ? itemDim.ColourName : itemDim.InventColourId, string.Format("Colors ({0})", colours?.Count ?? 1), string.Empty, Icon_Inventory_Colour, itemDim, default(Color), Aspect.AspectFit, null, colours == null ? null : colours.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.InventColourId,
                        ImageName = Icon_Inventory_Colour,
                        Image = new Image { Source = Icon_Inventory_Colour },
                        TagObj = i
                    }).ToList(), ItemSectionName, "", "", true, false);
                    // Colour, size, config and pallet rows take their disclosure arrow from the
                    // caller's useDisclosureButton; the batch row further down sets it to true
                    // regardless.
                    colourContainer.DisclosureIndicator = useDisclosureButton;
                    // IsSecondary is set on each chooser row and on the pallet row, but not on the
                    // item row or the serial row.
                    colourContainer.IsSecondary = true;
                    list.Add(colourContainer);
                }
                // Sizes follow the colour rule: a row appears with size choices or a current size
                // id, and the count shows 1 when sizes is null.
                if ((sizes != null && sizes.Any()) || !string.IsNullOrWhiteSpace(itemDim.InventSizeId))
                {
                    // The main text prefers the size name and falls back to the id, so an item
                    // with InventSizeId "L" and no SizeName shows "L".
                    var sizeContainer = new TableViewItemExtended(!string.IsNullOrWhiteSpace(itemDim.SizeName) ? itemDim.SizeName : itemDim.InventSizeId, string.Format("Sizes ({0})", sizes?.Count ?? 1), string.Empty, Icon_Inventory_Size, itemDim, default(Color), Aspect.AspectFit, null, sizes == null ? null : sizes.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.InventSizeId,
                        ImageName = Icon_Inventory_Size,
                        Image = new Image { Source = Icon_Inventory_Size },
                        TagObj = i
                    }).ToList(), ItemSectionName, "", "", true, false);
                    sizeContainer.DisclosureIndicator = useDisclosureButton;
                    sizeContainer.IsSecondary = true;
                    list.Add(sizeContainer);
                }
                // Config uses the same test and fallback, showing ConfigName when it is set and
                // otherwise ConfigId.
                if ((configs != null && configs.Any()) || !string.IsNullOrWhiteSpace(itemDim.ConfigId))
                {
                    // Each chooser entry keeps its lookup container as TagObj, so selecting an
                    // entry hands back the full lookup object rather than only the text shown.
                    var configContainer = new TableViewItemExtended(!string.IsNullOrWhiteSpace(itemDim.ConfigName) ? itemDim.ConfigName : itemDim.ConfigId, string.Format("Configs ({0})", configs?.Count ?? 1), string.Empty, Icon_Inventory_Config, itemDim, default(Color), Aspect.AspectFit, null, configs == null ? null : configs.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.ConfigId,
                        ImageName = Icon_Inventory_Config,
                        Image = new Image { Source = Icon_Inventory_Config },
                        TagObj = i
                    }).ToList(), ItemSectionName, "", "", true, false);
                    configContainer.DisclosureIndicator = useDisclosureButton;
                    configContainer.IsSecondary = true;
                    list.Add(configContainer);
                }
                //Batch
                if (itemDim.IsBatch)
                {
                    // BatchExp is formatted even when unset, so an item without an expiry shows
                    // the default date. The chooser marks a batch with the warning icon only when
                    // its ExpDate is past, not default and not in year 1900, so unset expiries are
                    // not flagged as expired.
                    var batchContainer = new TableViewItemExtended(itemDim.BatchId ?? "", string.Format("{0} ({1})", BatchesTitle, batches?.Count ?? 1), itemDim.BatchExp.ToString("dd/MM/yy", CultureInfo.CurrentCulture), Icon_Inventory_Batch, itemDim, default(Color), Aspect.AspectFit, null, batches == null ? null : batches.Select(i => new ObjChooserItem
                    {
                        Title = i.InventBatchId,
                        Detail = $"Expiry{i.ExpDate.ToString("dd/MM/yy", CultureInfo.CurrentCulture)}\nCreated{i.CreatedDate.ToString("dd/MM/yy", CultureInfo.CurrentCulture)}\n{i.DisplayLocation}",
                        Info = i.Qty.ToString(CultureInfo.CurrentCulture),
                        Image = i.ExpDate >= DateTime.Now || i.ExpDate == default(DateTime) || i.ExpDate.Year == 1900 ? new Image { Source = Icon_Inventory_Batch } : new Image { Source = Icon_Warning_32 },
                        TagObj = i
                    }).ToList(), ItemSectionName, "", "", true, false);
                    // A batch row is shown whenever IsBatch is set, even with no BatchId, in which
                    // case the main text is empty; a null batches list shows a count of 1 and
                    // gives no chooser entries.
                    batchContainer.DisclosureIndicator = true;
                    batchContainer.IsSecondary = true;
                    list.Add(batchContainer);
                }

                // The serial row has no chooser; it only shows the current serial.
                if (!string.IsNullOrWhiteSpace(itemDim.SerialId))
                {
                    // The serial row is built as an OnHandTableViewItem and still goes into this
                    // list of TableViewItem; it passes null for its chooser list and false for
                    // both trailing flags.
                    OnHandTableViewItem serialContainer = new OnHandTableViewItem($"Serial: {itemDim.SerialId}", "", "", Icon_Inventory_Barcode, itemDim, Aspect.AspectFit, null, null, ItemSectionName, "", false, false);
                    list.Add(serialContainer);
                }

                // A pallet row is added only for a non-blank WMSPalletId. It has no chooser list
                // and shows the translated "Wms Pallet Id" as its second text.
                if (!string.IsNullOrWhiteSpace(itemDim.WMSPalletId))
                {
                    var batchContainer = new TableViewItemExtended(itemDim.WMSPalletId, TranslationService.Translated("Wms Pallet Id"), "", Icon_Inventory_Pallet, itemDim, default(Color), Aspect.AspectFit, null, null, ItemSectionName, "", "", false, false);
                    batchContainer.DisclosureIndicator = useDisclosureButton;
                    batchContainer.IsSecondary = true;
                    list.Add(batchContainer);
                }

                // The list is returned from inside the try, so the caller gets either every row or
                // the exception thrown below, never a partial list.
                return list;
            }
            catch (Exception)
            {
                // Any failure while building the rows is rethrown as a plain Exception with a
                // fixed message; the original exception and its stack are not kept.
                throw new Exception("An error occured while setting the dimensions");
            }
        }

        /// <summary>
        /// Plain layout: a dimension row appears only when its display name is set, and the batch
        /// row only when a batch id is set. A null item gives an empty list.
        /// </summary>
        public static List<TableViewItem> GetTableViewItemValuesNoDimensions(this itemdimcontainer item)
        {
            // Unlike the dimensions layout, each dimension row here is tested on its display name
            // rather than its id, so an item that has a colour id but no colour name gets no
            // colour row.
            var list = new List<TableViewItem>();
            if (item != null)
            {
                // The price label is built the same way as in the dimensions layout, but no status
                // line is added.
                var region = RegionInfo.CurrentRegion;
                var priceLabel = item.Price > 0 ? " (" + item.Price.ToString() + " " + region.ISOCurrencySymbol + ")" : "";
                // The item row goes in the "Item" section, and its detail is the unit alone, with
                // no fallback to the default pick location; the final flag is true only when a
                // unit is present.
                var itemSec = new TableViewItem(item.ItemName, item.ItemId + priceLabel, Icon_Inventory_Item, item, "Item", "Item", item.UnitId, !Util.IsNullOrWhiteSpace(item.UnitId));
                if (item.Image != null && item.Image.Length > 0)
                {
                    itemSec.ImageSource = ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(item.Image);
                    }
                   );
                }
                list.Add(itemSec);
                if (!Util.IsNullOrWhiteSpace(item.ColourName))
                {
                    // Plain rows show the name as main text and the id as second text, carry no
                    // chooser list and no disclosure setting, and use the "Item" section.
                    var colourContainer = new TableViewItem(item.ColourName, item.InventColourId, Icon_Inventory_Colour, item, null, "Item");
                    list.Add(colourContainer);
                }
                if (!Util.IsNullOrWhiteSpace(item.SizeName))
                {
                    var sizeContainer = new TableViewItem(item.SizeName, item.InventSizeId, Icon_Inventory_Size, item, null, "Item");
                    list.Add(sizeContainer);
                }
                if (!Util.IsNullOrWhiteSpace(item.ConfigName))
                {
                    var configContainer = new TableViewItem(item.ConfigName, item.ConfigId, Icon_Inventory_Config, item, null, "Item");
                    list.Add(configContainer);
                }

                //Batch
                if (!Util.IsNullOrWhiteSpace(item.BatchId))
                {
                    // The batch row is text only, "Batch: " followed by the id; no expiry date and
                    // no chooser appear in this layout.
                    var batchContainer = new TableViewItem("Batch: " + item.BatchId, "", Icon_Inventory_Batch, item, null, "Item");
                    list.Add(batchContainer);
                }
            }

            return list;
        }

        /// <summary>
        /// Like the on-hand item list, but titled by location plus batch, e.g. a location with
        /// batch "B7" gives "&lt;location&gt; - B7".
        /// </summary>
        public static List<OnHandTableViewItem> GetOnhandLocationTableViewValues(this List<onhandcontainer> onhand)
        {
            var list = new List<OnHandTableViewItem>();
            if (onhand != null)
            {
                list.AddRange(onhand.Select(i =>
                {
                    var meta = i.DisplayDimensions;
                    // Compared with the on-hand item list the roles swap: the display location
                    // name goes first and the composed location becomes the start of the title.
                    var loc = i.DisplayLocationName;
                    var title = i.GetComposedLocation(true) + (!Util.IsNullOrWhiteSpace(i.InventBatchId) ? " - " + i.InventBatchId : "");
                    var value = i.Qty.ToString();
                    // The checkmark for an open count wins over the reservation warning; the
                    // warning is shown only when some quantity is reserved.
                    var image = i.OpenCount ? "ic_checkmark.png" : (i.QtyReserved > 0) ? Icon_Warning_32 : Icon_Inventory_WmsLocation;
                    var container = i;
                    var type = Aspect.AspectFit;
                    var section = TranslationService.Translated(OnhandSectionName);
                    // The row is built with the same argument layout as the on-hand item list, so
                    // only the texts and the icon differ between the two converters.
                    var onhandItem = new OnHandTableViewItem(loc, title, value, image, container, type, null, null, section, meta, false, false);
                    if (i.Image != null && i.Image.Length > 0)
                    {
                        onhandItem.ImageSource = ImageSource.FromStream(() =>
                        {
                            return new MemoryStream(i.Image);
                        }
                       );
                    }
                    // Swipe and edit follow the same open-count rule as in
                    // GetOnhandItemTableViewValues, so an open count is read-only in both lists.
                    onhandItem.AllowSwipping = onhandItem.IsOnHandSection && !i.OpenCount;
                    onhandItem.AllowEdit = onhandItem.IsOnHandSection && !i.OpenCount;
                    return onhandItem;
                }));
            }

            return list;
        }



        /// <summary>
        /// Two info rows, quantity and last counted date; line must not be null.
        /// </summary>
        public static List<TableViewItem> GetInfoValues(this onhandcontainer line)
        {
            // GetInfoValues is overloaded by line type; this overload returns exactly two rows in
            // the "Info" section, quantity first and then last counted.
            var data = new List<TableViewItem>();
            // The quantity row shows the warning icon when any quantity is reserved, e.g. Qty 5
            // with QtyReserved 1 shows 5 with the warning icon, while QtyReserved 0 shows the item
            // icon.
            var pickedContainer = new TableViewItem(line.Qty.ToString(), "Qty", line.QtyReserved > 0 ? Icon_Warning_32 : Icon_Inventory_Item, line, null, "Info");
            // "d" is the current culture's short date pattern. This label is translated, while the
            // "Qty" label above is passed as a literal.
            var lastCountedContainer = new TableViewItem(line.LastCounted.ToString("d"), TranslationService.Translated("Last counted"), Icon_Inventory_Item, line, null, "Info");
            data.Add(pickedContainer);
            data.Add(lastCountedContainer);
            return data;
        }

        /// <summary>
        /// Extended layout variant; a row can be swiped only when it belongs to the on-hand
        /// section.
        /// </summary>
        public static List<OnHandTableViewItem> GetTableViewItemExtendedValues(this itemdimcontainer itemDim, bool useDimensions = false)
        {
            // As in GetTableViewItemValues, the lookup lists are read from itemDim before the
            // call, so only the plain branch tolerates a null itemDim.
            var list = useDimensions
                ? GetTableViewItemExtendedValuesWithDimensions(itemDim, itemDim.Colours, itemDim.Sizes, itemDim.Configs, itemDim.Batches)
                : GetTableViewItemExtendedValuesNoDimensions(itemDim);
            foreach (var item in list)
            {
                // This replaces whatever swipe flag the builders set: a row becomes swipeable
                // exactly when its IsOnHandSection reports true.
                item.AllowSwipping = item.IsOnHandSection;
            }

            return list;
        }

        /// <summary>
        /// Builds extended rows for an item without choosers: the item row, then colour, size and
        /// config rows keyed on their names, then a batch text row. A null item gives an empty
        /// list.
        /// </summary>
        public static List<OnHandTableViewItem> GetTableViewItemExtendedValuesNoDimensions(this itemdimcontainer item)
        {
            var list = new List<OnHandTableViewItem>();
            if (item != null)
            {
                // The third text uses the same unit-or-default-location choice as the standard
                // layout, e.g. no unit and DefaultPickWmsLocationId "A-01" gives the translated
                // "Default" with "A-01" on the next line.
                var itemSec = new OnHandTableViewItem(item.ItemName, item.ItemId, !Util.IsNullOrWhiteSpace(item.UnitId) ? item.UnitId : !Util.IsNullOrWhiteSpace(item.DefaultPickWmsLocationId) ? TranslationService.Translated("Default\n") + item.DefaultPickWmsLocationId : "", Icon_Inventory_Item, item, Aspect.AspectFit, null, null, ItemSectionName, "", false, !Util.IsNullOrWhiteSpace(item.UnitId));
                if (item.Image != null && item.Image.Length > 0)
                {
                    itemSec.ImageSource = ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(item.Image);
                    }
                   );
                }
                list.Add(itemSec);
                if (!Util.IsNullOrWhiteSpace(item.ColourName))
                {
                    // Dimension rows pass string.Empty as the third text, no chooser list, and
                    // false for both trailing flags, so only the item row can have the unit flag
                    // set.
                    var colourContainer = new OnHandTableViewItem(item.ColourName, item.InventColourId, string.Empty, Icon_Inventory_Colour, item, Aspect.AspectFit, null, null, ItemSectionName, "", false, false);
                    list.Add(colourContainer);
                }
                if (!Util.IsNullOrWhiteSpace(item.SizeName))
                {
                    var sizeContainer = new OnHandTableViewItem(item.SizeName, item.InventSizeId, string.Empty, Icon_Inventory_Size, item, Aspect.AspectFit, null, null, ItemSectionName, "", false, false);
                    list.Add(sizeContainer);
                }
                if (!Util.IsNullOrWhiteSpace(item.ConfigName))
                {
                    var configContainer = new OnHandTableViewItem(item.ConfigName, item.ConfigId, string.Empty, Icon_Inventory_Config, item, Aspect.AspectFit, null, null, ItemSectionName, "", false, false);
                    list.Add(configContainer);
                }

                //Batch
                if (!Util.IsNullOrWhiteSpace(item.BatchId))
                {
                    // The batch row uses the "Batch: " prefix and has no expiry, matching the
                    // plain non-extended layout.
                    var batchContainer = new OnHandTableViewItem("Batch: " + item.BatchId, "", "", Icon_Inventory_Batch, item, Aspect.AspectFit, null, null, ItemSectionName, "", false, false);
                    list.Add(batchContainer);
                }
            }

            return list;
        }

        /// <summary>
        /// Serial row is added before the batch row here, unlike the non-extended layout.
        /// </summary>
        public static List<OnHandTableViewItem> GetTableViewItemExtendedValuesWithDimensions(this inventdimcontainer itemDim, List<colourlookupcontainer> colours, List<sizelookupcontainer> sizes, List<configlookupcontainer> configs, List<BatchLookupContainer> batches)
        {
            // The parameter is an inventdimcontainer while the wrapper passes its
            // itemdimcontainer, so that argument must convert to this type; the lookup lists
            // arrive as separate arguments.
            try
            {
                var list = new List<OnHandTableViewItem>();
                var itemSec = new OnHandTableViewItem(itemDim.ItemName, itemDim.ItemId,  !Util.IsNullOrWhiteSpace(itemDim.UnitId) ? itemDim.UnitId : !Util.IsNullOrWhiteSpace(itemDim.DefaultPickWmsLocationId) ? TranslationService.Translated("Default\n") + itemDim.DefaultPickWmsLocationId : "", Icon_Inventory_Item, itemDim, Aspect.AspectFit, null, null, ItemSectionName, "", false, !Util.IsNullOrWhiteSpace(itemDim.UnitId));
                if (itemDim.Image != null && itemDim.Image.Length > 0)
                {
                    itemSec.ImageSource = ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(itemDim.Image);
                    }
                   );
                }
                list.Add(itemSec);
                if ((colours != null && colours.Any()) || !string.IsNullOrWhiteSpace(itemDim.InventColourId))
                {
                    // The count title is built from ColoursTitle and the list size, e.g. three
                    // colours give ColoursTitle followed by "(3)", and a null list with a colour
                    // id gives "(1)".
                    var cont = new OnHandTableViewItem(!string.IsNullOrWhiteSpace(itemDim.ColourName) ? itemDim.ColourName : itemDim.InventColourId, string.Format("{0} ({1})", ColoursTitle, colours?.Count ?? 1), string.Empty, Icon_Inventory_Colour, itemDim, Aspect.AspectFit, null, colours == null ? null : colours.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.InventColourId,
                        ImageName = Icon_Inventory_Colour,
                        Image = new Image { Source = Icon_Inventory_Colour },
                        TagObj = i
                    }).ToList(), ItemSectionName, "", true, false);
                    // Every chooser row in this layout always shows the disclosure arrow; there is
                    // no caller flag for it here.
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }
                if ((sizes != null && sizes.Any()) || !string.IsNullOrWhiteSpace(itemDim.InventSizeId))
                {
                    var cont = new OnHandTableViewItem(!string.IsNullOrWhiteSpace(itemDim.SizeName) ? itemDim.SizeName : itemDim.InventSizeId, string.Format("{0} ({1})", SizesTitle, sizes?.Count ?? 1), string.Empty, Icon_Inventory_Size, itemDim, Aspect.AspectFit, null, sizes == null ? null : sizes.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.InventSizeId,
                        ImageName = Icon_Inventory_Size,
                        Image = new Image { Source = Icon_Inventory_Size },
                        TagObj = i
                    }).ToList(), ItemSectionName, "", true, false);
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }
                if ((configs != null && configs.Any()) || !string.IsNullOrWhiteSpace(itemDim.ConfigId))
                {
                    var cont = new OnHandTableViewItem(!string.IsNullOrWhiteSpace(itemDim.ConfigName) ? itemDim.ConfigName : itemDim.ConfigId, string.Format("{0} ({1})", ConfigsTitle, configs?.Count ?? 1), string.Empty, Icon_Inventory_Config, itemDim, Aspect.AspectFit, null, configs == null ? null : configs.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.ConfigId,
                        ImageName = Icon_Inventory_Config,
                        Image = new Image { Source = Icon_Inventory_Config },
                        TagObj = i
                    }).ToList(), ItemSectionName, "", true, false);
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }

                //Serial Number
                if (!string.IsNullOrWhiteSpace(itemDim.SerialId))
                {
                    // The serial row holds only the text "Serial: " plus the id and has no chooser
                    // list, even though its variable is named batchContainer.
                    var batchContainer = new OnHandTableViewItem("Serial: " + itemDim.SerialId, "", "", Icon_Inventory_Barcode, itemDim, Aspect.AspectFit, null, null, ItemSectionName, "", false, false);
                    list.Add(batchContainer);
                }

                //Batch
                if (itemDim.IsBatch)
                {
                    // In the chooser, Detail holds expiry, created date and location on three
                    // lines, and Info holds the quantity. The "/" in "dd/MM/yy" is replaced by the
                    // current culture's date separator, so a culture that uses dots shows
                    // dot-separated dates.
                    var container = new OnHandTableViewItem(itemDim.BatchId ?? "", string.Format("{0} ({1})", BatchesTitle, batches?.Count ?? 1), itemDim.BatchExp.ToString("dd/MM/yy", CultureInfo.CurrentCulture), Icon_Inventory_Batch, itemDim, Aspect.AspectFit, null, batches == null ? null : batches.Select(i => new ObjChooserItem
                    {
                        Title = i.InventBatchId,
                        Detail = $"Expiry {i.ExpDate.ToString("dd/MM/yy", CultureInfo.CurrentCulture)}\nCreated {i.CreatedDate.ToString("dd/MM/yy", CultureInfo.CurrentCulture)}\n{i.DisplayLocation}",
                        Info = i.Qty.ToString(CultureInfo.CurrentCulture),
                        Image = i.ExpDate >= DateTime.Now || i.ExpDate == default(DateTime) || i.ExpDate.Year == 1900 ? new Image { Source = Icon_Inventory_Batch } : new Image { Source = Icon_Warning_32 },
                        TagObj = i
                    }).ToList(), ItemSectionName, "", true, false);
                    container.DisclosureIndicator = true;
                    container.IsSecondary = true;

                    list.Add(container);
                }
                return list;
            }
            catch (Exception)
            {
                // Any failure becomes a plain Exception with an untranslated fixed message, while
                // the transfer builders below throw ApplicationException with a translated one.
                throw new Exception("An error occured while setting the dimensions");
            }
        }

        /// <summary>
        /// Transfer layout; batch and serial choosers are built only when a from-location is given.
        /// </summary>
        public static List<TableViewItemExtended> GetTableViewItemTransferValues(this itemdimcontainer itemDim, bool useDimensions = false, locationdimcontainer fromLocation = null)
        {
            // A null itemDim throws only when useDimensions is true, because the lookup lists,
            // including Serials, are read before the call; fromLocation goes only to the
            // dimensions builder.
            return (!useDimensions)
                ? GetTableViewItemTransferValuesNoDimensions(itemDim)
                : GetItemTransferValuesWithDimensions(itemDim, itemDim.Colours, itemDim.Sizes, itemDim.Configs, itemDim.Batches, itemDim.Serials, fromLocation);
        }

        /// <summary>
        /// Plain transfer rows for an item: the item row's detail shows only the default pick
        /// location, never the unit, and no picture is attached even when the item has image bytes.
        /// </summary>
        public static List<TableViewItemExtended> GetTableViewItemTransferValuesNoDimensions(this itemdimcontainer item)
        {
            var list = new List<TableViewItemExtended>();
            if (item != null)
            {
                // With no DefaultPickWmsLocationId the detail is empty; otherwise it is the
                // translated "Default" followed by the location id on the next line.
                var itemSec = new TableViewItemExtended(item.ItemName, item.ItemId, !Util.IsNullOrWhiteSpace(item.DefaultPickWmsLocationId) ? TranslationService.Translated("Default\n") + item.DefaultPickWmsLocationId : "", Icon_Inventory_Item, item, default(Color), Aspect.AspectFit, null, null, ItemSectionName);
                list.Add(itemSec);
                if (!Util.IsNullOrWhiteSpace(item.ColourName))
                {
                    list.Add(new TableViewItemExtended(item.ColourName, item.InventColourId, string.Empty, Icon_Inventory_Colour, item, default(Color), Aspect.AspectFit, null, null, ItemSectionName));
                }
                if (!Util.IsNullOrWhiteSpace(item.SizeName))
                {
                    list.Add(new TableViewItemExtended(item.SizeName, item.InventSizeId, string.Empty, Icon_Inventory_Size, item, default(Color), Aspect.AspectFit, null, null, ItemSectionName));
                }
                if (!Util.IsNullOrWhiteSpace(item.ConfigName))
                {
                    list.Add(new TableViewItemExtended(item.ConfigName, item.ConfigId, string.Empty, Icon_Inventory_Config, item, default(Color), Aspect.AspectFit, null, null, ItemSectionName));
                }

                //Batch
                if (!Util.IsNullOrWhiteSpace(item.BatchId))
                {
                    // The batch row is text only and carries no expiry date or chooser list.
                    var batchContainer = new TableViewItemExtended("Batch: " + item.BatchId, "", "", Icon_Inventory_Batch, item, default(Color), Aspect.AspectFit, null, null, ItemSectionName);
                    list.Add(batchContainer);
                }

            }
            return list;
        }

        /// <summary>
        /// Builds the chooser layout for transfers: item, colour, size and config rows as in the
        /// other layouts, then batch and serial rows that appear only when a from-location is
        /// supplied.
        /// </summary>
        public static List<TableViewItemExtended> GetItemTransferValuesWithDimensions(this inventdimcontainer itemDim, List<colourlookupcontainer> colours, List<sizelookupcontainer> sizes, List<configlookupcontainer> configs, List<BatchLookupContainer> batches, List<SerialLookupContainer> serials, locationdimcontainer fromLocation)
        {
            try
            {
                var list = new List<TableViewItemExtended>();
                // The item row's detail shows the default pick location without the unit; the
                // picture is attached below only when image bytes are present.
                var itemSec = new TableViewItemExtended(itemDim.ItemName, itemDim.ItemId, !Util.IsNullOrWhiteSpace(itemDim.DefaultPickWmsLocationId) ? TranslationService.Translated("Default\n") + itemDim.DefaultPickWmsLocationId : "", Icon_Inventory_Item, itemDim, default(Color), Aspect.AspectFit, null, null, ItemSectionName);
                if (itemDim.Image != null && itemDim.Image.Length > 0)
                {
                    itemSec.ImageSource = ImageSource.FromStream(() =>
                  {
                      return new MemoryStream(itemDim.Image);
                  }
                 );
                }
                list.Add(itemSec);
                if ((colours != null && colours.Any()) || !string.IsNullOrWhiteSpace(itemDim.InventColourId))
                {
                    // These chooser entries set Image but no ImageName, unlike the entries in the
                    // non-transfer layouts.
                    var cont = new TableViewItemExtended(!string.IsNullOrWhiteSpace(itemDim.ColourName) ? itemDim.ColourName : itemDim.InventColourId, string.Format("{0} ({1})", ColoursTitle, colours?.Count ?? 1), string.Empty, Icon_Inventory_Colour, itemDim, default(Color), Aspect.AspectFit, null, colours == null ? null : colours.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.InventColourId,
                        Image = new Image { Source = Icon_Inventory_Colour },
                        TagObj = i
                    }).ToList(), ItemSectionName, "");
                    // Each dimension chooser here always shows the disclosure arrow and, unlike
                    // the non-transfer layouts, is not marked IsSecondary.
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }
                if ((sizes != null && sizes.Any()) || !string.IsNullOrWhiteSpace(itemDim.InventSizeId))
                {
                    var cont = new TableViewItemExtended(!string.IsNullOrWhiteSpace(itemDim.SizeName) ? itemDim.SizeName : itemDim.InventSizeId, string.Format("{0} ({1})", SizesTitle, sizes?.Count ?? 1), string.Empty, Icon_Inventory_Size, itemDim, default(Color), Aspect.AspectFit, null, sizes == null ? null : sizes.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.InventSizeId,
                        Image = new Image { Source = Icon_Inventory_Size },
                        TagObj = i
                    }).ToList(), ItemSectionName, "");
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }
                if ((configs != null && configs.Any()) || !string.IsNullOrWhiteSpace(itemDim.ConfigId))
                {
                    var cont = new TableViewItemExtended(!string.IsNullOrWhiteSpace(itemDim.ConfigName) ? itemDim.ConfigName : itemDim.ConfigId, string.Format("{0} ({1})", ConfigsTitle, configs?.Count ?? 1), string.Empty, Icon_Inventory_Config, itemDim, default(Color), Aspect.AspectFit, null, configs == null ? null : configs.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.ConfigId,
                        Image = new Image { Source = Icon_Inventory_Config },
                        TagObj = i
                    }).ToList(), ItemSectionName, "");
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }
                // With a null fromLocation no batch or serial row is added, even for an item that
                // is batch or serial tracked.
                if (fromLocation != null)
                {
                    if (itemDim.IsBatch)
                    {
                        // In this transfer row the count title is the main text and the batch id
                        // is the detail, the reverse of the other batch rows.
                        var batchContainer = new TableViewItemExtended(string.Format("{0} ({1})", BatchesTitle, batches?.Count ?? 1), itemDim.BatchId ?? "", itemDim.BatchExp.ToString("dd/MM/yy", CultureInfo.CurrentCulture), Icon_Inventory_Batch, itemDim, default(Color), Aspect.AspectFit, null, batches == null ? null : batches.Select(i => new ObjChooserItem
                        {
                            Title = i.InventBatchId,
                            Detail = "Expiry " + i.ExpDate.ToString("dd/MM/yy", CultureInfo.CurrentCulture) + "\nCreated " + i.CreatedDate.ToString("dd/MM/yy", CultureInfo.CurrentCulture) + "\n" + i.DisplayLocation,
                            Info = i.Qty.ToString(CultureInfo.CurrentCulture),
                            Image = i.ExpDate >= DateTime.Now || i.ExpDate == default(DateTime) || i.ExpDate.Year == 1900 ? new Image { Source = Icon_Inventory_Batch } : new Image { Source = Icon_Warning_32 },
                            TagObj = i
                        }).ToList(), ItemSectionName, "", "", true);
                        // The batch row always gets the disclosure arrow; its chooser entries
                        // carry the quantity in Info.
                        batchContainer.DisclosureIndicator = true;
                        list.Add(batchContainer);
                    }
                    if (itemDim.IsSerial)
                    {
                        // Serials with zero or less quantity get a failed icon so they stand out
                        // in the chooser; a null serials list gives no chooser items and a count
                        // of 1.
                        var serialContainer = new TableViewItemExtended(itemDim.SerialId, string.Format("{0} ({1})", SerialsTitle, serials?.Count ?? 1), string.Empty, Icon_Inventory_Barcode, itemDim, default(Color), Aspect.AspectFit, null, serials?.Select(i => new ObjChooserItem
                        {
                            Title = i.InventSerialId,
                            Detail = null,
                            Info = i.Qty.ToString(CultureInfo.CurrentCulture),
                            Image = i.Qty > 0
                                ? new Image { Source = Icon_Inventory_Item }
                                : new Image { Source = "Images/queueFailed.png" },
                            TagObj = i
                        }).ToList(), ItemSectionName, "");
                        serialContainer.DisclosureIndicator = true;
                        // Edit is enabled on the serial row so a serial can be typed in as well as
                        // picked.
                        serialContainer.AllowEdit = true;
                        // The serial row is added after the batch row, so a batch and serial item
                        // ends with batch then serial.
                        list.Add(serialContainer);
                    }
                }

                return list;
            }
            catch (Exception)
            {
                // Rethrown as ApplicationException with a translated message; the inner exception
                // is dropped.
                throw new ApplicationException(TranslationService.Translated("An error occured while setting the dimensions"));
            }
        }

        /// <summary>
        /// An empty customSectionName falls back to LocationSectionName for every row.
        /// </summary>
        public static List<OnHandTableViewItem> GetTableViewOnhandLocationValues(this inventdimcontainer location, bool isSkipLocation = false, string customSectionName = "")
        {
            // Adds the same four optional location levels as GetTableViewLocationValues, but as
            // OnHandTableViewItem rows in a section that the caller can override.
            var list = new List<OnHandTableViewItem>();
            if (location != null)
            {
                if (!string.IsNullOrWhiteSpace(location.InventSiteId))
                {
                    // The section expression is repeated for each row, so every row lands in the
                    // same section, e.g. customSectionName "To" places all of them in "To".
                    var site = new OnHandTableViewItem(location.SiteName, location.InventSiteId, string.Empty, Icon_Inventory_Site, location, Aspect.AspectFit, null, null, Util.IsNullOrWhiteSpace(customSectionName) ? LocationSectionName : customSectionName, "", false, false);
                    list.Add(site);
                }

                // The non-short-circuit | evaluates both sides; when isSkipLocation is true the
                // location row is added even with an empty InventLocationId, so the row can show a
                // blank id.
                if (!string.IsNullOrWhiteSpace(location.InventLocationId) | isSkipLocation)
                {
                    var loc = new OnHandTableViewItem(location.LocationName, location.InventLocationId, string.Empty, Icon_Inventory_Location, location, Aspect.AspectFit, null, null, Util.IsNullOrWhiteSpace(customSectionName) ? LocationSectionName : customSectionName, "", false, false);
                    list.Add(loc);
                }

                if (!string.IsNullOrWhiteSpace(location.WMSLocationId))
                {
                    // The WMS row again uses WMSLocationType as its main text, matching the plain
                    // location converter.
                    var wmsLoc = new OnHandTableViewItem(location.WMSLocationType, location.WMSLocationId, string.Empty, Icon_Inventory_WmsLocation, location, Aspect.AspectFit, null, null, Util.IsNullOrWhiteSpace(customSectionName) ? LocationSectionName : customSectionName, "", false, false);
                    list.Add(wmsLoc);
                }

                if (!string.IsNullOrWhiteSpace(location.WMSPalletId))
                {
                    // The pallet row puts the pallet id in the main text and leaves both other
                    // texts empty.
                    var wmsPall = new OnHandTableViewItem(location.WMSPalletId, string.Empty, string.Empty, Icon_Inventory_Pallet, location, Aspect.AspectFit, null, null, Util.IsNullOrWhiteSpace(customSectionName) ? LocationSectionName : customSectionName, "", false, false);
                    list.Add(wmsPall);
                }
            }

            foreach (var item in list)
            {
                // Unlike GetTableViewLocationValues, which clears swipe for every row, swipe here
                // follows IsOnHandSection, so the section chosen above decides whether these rows
                // can be swiped.
                item.AllowSwipping = item.IsOnHandSection;
            }

            return list;
        }

        /// <summary>
        /// Pick ticket lines give one info row with the display quantity and the literal label
        /// "Picked Qty"; a null line throws.
        /// </summary>
        public static List<TableViewItem> GetInfoValues(this pickticketlinescontainer line)
        {
            var data = new List<TableViewItem>();
            var pickedContainer = new TableViewItem(line.QtyDisplay, "Picked Qty", Icon_Inventory_Item, line, null, "Info");
            data.Add(pickedContainer);
            return data;
        }

        /// <summary>
        /// No null check; a null list throws here, unlike the other list converters.
        /// </summary>
        public static List<TableViewItem> GetOnhandValues(this List<onhandcontainer> onhand)
        {
            // Each on-hand line becomes a plain row with the composed location, its quantity, and
            // the warning icon when any quantity is reserved, all in the "Onhand" section.
            return onhand.Select(i =>
            {
                return new TableViewItem(i.GetComposedLocation(true), i.Qty.ToString(), i.QtyReserved > 0 ? Icon_Warning_32 : Icon_Inventory_WmsLocation, i, null, $"Onhand");
            }).ToList();
        }

        /// <summary>
        /// Each production pick becomes one row with production id, transaction date and BOM
        /// proposal; a null list gives an empty list.
        /// </summary>
        public static List<TableViewItemExtended> GetProductionPickTableViewValues(this List<ProductionPick> info, string section)
        {
            var list = new List<TableViewItemExtended>();
            if (info != null)
            {
                // The Select result replaces the list variable, so a null input keeps the empty
                // list created above.
                list = info.Select(i =>
                {
                    var docNum = i.ProductionId;
                    // TransDate is shown in the current culture's short date pattern.
                    var date = i.TransDate.ToString("d");
                    // BOMProposal is shown through ToString with no format string.
                    var value = i.BOMProposal.ToString();
                    var image = Icon_ProductionItems;
                    var type = i;
                    // The same production pick is passed twice, once as the object argument and
                    // once in the meta position.
                    var meta = i;
                    var sectio = section;
                    // The section comes from the caller, so every row of one call shares it.
                    return new TableViewItemExtended(docNum, date, value, image, type, default(Color), Aspect.AspectFit, null, meta, sectio, "", "", false);
                }).ToList();
            }
            return list;
        }

        /// <summary>
        /// Receiving records become rows with sales id, customer name and quantity, plus the
        /// expected delivery date as an extra text; a null list gives an empty list.
        /// </summary>
        public static List<TableViewItemExtended> GetReceivingInfoTableViewValues(this List<ReceivingInfo> info, string section)
        {
            var list = new List<TableViewItemExtended>();
            if (info != null)
            {
                list = info.Select(i =>
                {
                    var title = i.SalesId;
                    var value = i.CustomerName;
                    var qty = i.Qty.ToString();
                    var image = Icon_Cart;
                    var type = i;
                    var meta = i;
                    var sectio = section;
                    // DeliveryDate uses the current culture's short date pattern and goes in the
                    // argument slot after the section.
                    var expectedDate = i.DeliveryDate.ToString("d");
                    return new TableViewItemExtended(title, value, qty, image, type, default(Color), Aspect.AspectFit, null, meta, sectio, expectedDate, "", false);
                }).ToList();
            }
            return list;
        }

        /// <summary>
        /// Purchase lines give one info row with the display quantity and the literal label
        /// "Received Qty"; the section is the literal "Info".
        /// </summary>
        public static List<TableViewItem> GetInfoValues(this purchlinecontainer line)
        {
            var data = new List<TableViewItem>();
            var pickedContainer = new TableViewItem(line.QtyDisplay, "Received Qty", Icon_Inventory_Item, line, null, "Info");
            data.Add(pickedContainer);
            return data;
        }

        /// <summary>
        /// Production lines translate both the label and the section, unlike the pick and purchase
        /// overloads, which pass them as literals.
        /// </summary>
        public static List<TableViewItem> GetInfoValues(this ProductionLine line)
        {
            var data = new List<TableViewItem>();
            var pickedContainer = new TableViewItem(line.QtyDisplay, TranslationService.Translated("Consumed Qty"), Icon_Inventory_Item, line, null, TranslationService.Translated("Info"));
            data.Add(pickedContainer);
            return data;
        }

        /// <summary>
        /// Project items show Qty through ToString rather than a display string, with a translated
        /// label and section.
        /// </summary>
        public static List<TableViewItem> GetInfoValues(this ProjectItem line)
        {
            var data = new List<TableViewItem>();
            var r = new TableViewItem(line.Qty.ToString(), TranslationService.Translated("Picked Qty"), Icon_Inventory_Item, line, null, TranslationService.Translated("Info"));

            data.Add(r);
            return data;
        }

        /// <summary>
        /// Each reservation becomes one row titled by type and reference id, e.g. type Sales with
        /// RefId 42 gives "Sales: 42"; a null list gives an empty list.
        /// </summary>
        public static List<TableViewItemExtended> GetReservationTableViewValues(this List<Reservation> info)
        {
            var list = new List<TableViewItemExtended>();
            if (info != null)
            {
                list = info.Select(i =>
                {
                    var docNum = i.ReservationType + ": " + i.RefId;
                    // The customer name is appended only when present, e.g. a date plus "ACME"
                    // gives "<date> - ACME".
                    var value = Util.IsNullOrWhiteSpace(i.CustomerAccountName) ? string.Format("{0:d}", i.DateExpected) : string.Format("{0:d} - {1}", i.DateExpected, i.CustomerAccountName);
                    // The quantity is shown through ToString, and the reservation icon is the same
                    // for every row.
                    var qty = i.Qty.ToString();
                    var image = Icon_Reservations;
                    var type = i;
                    var meta = i;
                    // Rows are grouped by reservation type, so each type gets its own section.
                    var sectio = i.ReservationType;
                    return new TableViewItemExtended(docNum, value, qty, image, type, default(Color), Aspect.AspectFit, null, meta, sectio, "", "", false);
                }).ToList();
            }
            return list;
        }

        /// <summary>
        /// BOM lines become rows with item name, item id and quantity; the icon depends on the line
        /// type and the section is left empty.
        /// </summary>
        public static List<TableViewItemExtended> GetBOMTableViewValues(this List<BOMInfo> info)
        {
            var list = new List<TableViewItemExtended>();
            if (info != null)
            {
                list = info.Select(i =>
                {
                    // i.Item is read directly for both name and id, so a BOM line without an Item
                    // throws and ends the whole conversion.
                    var title = i.Item.ItemName;
                    var value = i.Item.ItemId;
                    var qty = i.Qty.ToString();
                    // GetBOMImagePath lowercases ItemType, so a null ItemType throws inside this
                    // Select.
                    var image = GetBOMImagePath(i.ItemType);
                    var type = i;
                    // Meta shows the series quantity and unit, e.g. 4 and "pcs" give "4 of pcs" in
                    // the translated form.
                    var meta = i.QtySerie.ToString() + TranslationService.Translated(" of ") + i.UnitName;
                    var onhand = i;
                    var sectio = string.Empty;
                    // The BOM line is passed both as the object argument and in the following
                    // slot, and the series text is placed after the empty section.
                    return new TableViewItemExtended(title, value, qty, image, type, default(Color), Aspect.AspectFit, null, onhand, sectio, meta, "", false);
                }).ToList();
            }
            return list;
        }

        /// <summary>
        /// Maps a BOM line type to its icon, ignoring case; unknown types get no icon. A null
        /// itemType throws.
        /// </summary>
        private static string GetBOMImagePath(string itemType)
        {
            // ToLower makes the match ignore case, e.g. "BOM", "Bom" and "bom" all select the site
            // icon.
            switch (itemType.ToLower())
            {
                case "service":
                    return Icon_Inventory_Date;
                case "bom":
                    return Icon_Inventory_Site;
                case "item":
                    return Icon_Inventory_Box;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Each item on a WMS pallet becomes a box-icon row with an empty detail and a false final
        /// flag, in the translated "Items" section; a null list gives an empty list.
        /// </summary>
        public static List<TableViewItem> GetWmsPalletItemsTableViewValues(this List<itemdimcontainer> itemsDims)
        {   
            var list = new List<TableViewItem>();
            if (itemsDims != null)
            {
                list.AddRange(itemsDims.Select(item =>
                {
                    return new TableViewItem(item.ItemName, item.ItemId, Icon_Inventory_Box, item, null, TranslationService.Translated("Items"), "", false);
                }));
            }

            return list;
        }

        /// <summary>
        /// from picks the From or To item section for every row.
        /// </summary>
        public static List<TableViewItemExtended> GetTableViewItemTransferByDimValues(this itemdimcontainer itemDim, bool from, bool useDimensions = false, locationdimcontainer fromLocation = null)
        {
            // As in GetTableViewItemTransferValues, a null itemDim is tolerated only without
            // dimensions; from is passed through to pick the section.
            return (!useDimensions)
                ? GetTableViewItemTransferByDimValuesNoDimensions(itemDim, from)
                : GetItemTransferByDimValuesWithDimensions(itemDim, itemDim.Colours, itemDim.Sizes, itemDim.Configs, itemDim.Batches, itemDim.Serials, fromLocation, from);
        }

        /// <summary>
        /// Plain transfer rows split by direction: there is no picture and no default location
        /// detail, and the colour, size and config rows pass a true flag that the item and batch
        /// rows do not.
        /// </summary>
        public static List<TableViewItemExtended> GetTableViewItemTransferByDimValuesNoDimensions(this itemdimcontainer item, bool from)
        {
            var list = new List<TableViewItemExtended>();
            if (item != null)
            {
                // from true gives FromItemSectionName and false gives ToItemSectionName, and the
                // same choice is made for every row built here.
                var itemSec = new TableViewItemExtended(item.ItemName, item.ItemId, string.Empty, Icon_Inventory_Item, item, default(Color), Aspect.AspectFit, null, null, from ? FromItemSectionName : ToItemSectionName);
                list.Add(itemSec);
                if (!Util.IsNullOrWhiteSpace(item.ColourName))
                {
                    list.Add(new TableViewItemExtended(item.ColourName, item.InventColourId, string.Empty, Icon_Inventory_Colour, item, default(Color), Aspect.AspectFit, null, null, from ? FromItemSectionName : ToItemSectionName, "", "", true));
                }
                if (!Util.IsNullOrWhiteSpace(item.SizeName))
                {
                    list.Add(new TableViewItemExtended(item.SizeName, item.InventSizeId, string.Empty, Icon_Inventory_Size, item, default(Color), Aspect.AspectFit, null, null, from ? FromItemSectionName : ToItemSectionName, "", "", true));
                }
                if (!Util.IsNullOrWhiteSpace(item.ConfigName))
                {
                    list.Add(new TableViewItemExtended(item.ConfigName, item.ConfigId, string.Empty, Icon_Inventory_Config, item, default(Color), Aspect.AspectFit, null, null, from ? FromItemSectionName : ToItemSectionName, "", "", true));
                }

                //Batch
                if (!Util.IsNullOrWhiteSpace(item.BatchId))
                {
                    var batchContainer = new TableViewItemExtended("Batch: " + item.BatchId, "", "", Icon_Inventory_Batch, item, default(Color), Aspect.AspectFit, null, null, from ? FromItemSectionName : ToItemSectionName);
                    list.Add(batchContainer);
                }
            }

            return list;
        }

        /// <summary>
        /// Like the transfer chooser builder, but the section depends on from; batch and serial
        /// rows still need a non-null fromLocation.
        /// </summary>
        public static List<TableViewItemExtended> GetItemTransferByDimValuesWithDimensions(this inventdimcontainer itemDim, List<colourlookupcontainer> colours, List<sizelookupcontainer> sizes, List<configlookupcontainer> configs, List<BatchLookupContainer> batches, List<SerialLookupContainer> serials, locationdimcontainer fromLocation, bool from)
        {
            try
            {
                var list = new List<TableViewItemExtended>();
                var itemSec = new TableViewItemExtended(itemDim.ItemName, itemDim.ItemId, string.Empty, Icon_Inventory_Item, itemDim, default(Color), Aspect.AspectFit, null, null, from ? FromItemSectionName : ToItemSectionName);
                list.Add(itemSec);
                if ((colours != null && colours.Any()) || !string.IsNullOrWhiteSpace(itemDim.InventColourId))
                {
                    var cont = new TableViewItemExtended(!string.IsNullOrWhiteSpace(itemDim.ColourName) ? itemDim.ColourName : itemDim.InventColourId, string.Format("{0} ({1})", ColoursTitle, colours?.Count ?? 1), string.Empty, Icon_Inventory_Colour, itemDim, default(Color), Aspect.AspectFit, null, colours == null ? null : colours.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.InventColourId,
                        Image = new Image { Source = Icon_Inventory_Colour },
                        TagObj = i
                    }).ToList(), from ? FromItemSectionName : ToItemSectionName, "", "", true);
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }
                if ((sizes != null && sizes.Any()) || !string.IsNullOrWhiteSpace(itemDim.InventSizeId))
                {
                    var cont = new TableViewItemExtended(!string.IsNullOrWhiteSpace(itemDim.SizeName) ? itemDim.SizeName : itemDim.InventSizeId, string.Format("{0} ({1})", SizesTitle, sizes?.Count ?? 1), string.Empty, Icon_Inventory_Size, itemDim, default(Color), Aspect.AspectFit, null, sizes == null ? null : sizes.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.InventSizeId,
                        Image = new Image { Source = Icon_Inventory_Size },
                        TagObj = i
                    }).ToList(), from ? FromItemSectionName : ToItemSectionName, "", "", true);
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }
                if ((configs != null && configs.Any()) || !string.IsNullOrWhiteSpace(itemDim.ConfigId))
                {
                    var cont = new TableViewItemExtended(!string.IsNullOrWhiteSpace(itemDim.ConfigName) ? itemDim.ConfigName : itemDim.ConfigId, string.Format("{0} ({1})", ConfigsTitle, configs?.Count ?? 1), string.Empty, Icon_Inventory_Config, itemDim, default(Color), Aspect.AspectFit, null, configs == null ? null : configs.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.ConfigId,
                        Image = new Image { Source = Icon_Inventory_Config },
                        TagObj = i
                    }).ToList(), from ? FromItemSectionName : ToItemSectionName, "", "", true);
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }
                if (fromLocation != null)
                {
                    if (itemDim.IsBatch)
                    {
                        // Here a missing batches list counts as 0, unlike the transfer layout
                        // above which uses 1.
                        var batchContainer = new TableViewItemExtended(itemDim.BatchId ?? "", string.Format("{0} ({1})", BatchesTitle, batches?.Count ?? 0), string.Empty, Icon_Inventory_Batch, itemDim, default(Color), Aspect.AspectFit, null, batches == null ? null : batches.Select(i => new ObjChooserItem
                        {
                            Title = i.InventBatchId,
                            Detail = i.ExpDate.ToLongDateString(),
                            Info = "Created\n" + i.CreatedDate.ToString("dd/MM/yy", CultureInfo.CurrentCulture),
                            Image = i.ExpDate >= DateTime.Now || i.ExpDate == default(DateTime) || i.ExpDate.Year == 1900 ? new Image { Source = Icon_Inventory_Batch } : new Image { Source = Icon_Warning_32 },
                            TagObj = i
                        }).ToList(), from ? FromItemSectionName : ToItemSectionName, "");
                        // The batch chooser entries built above show the long date form of the
                        // expiry in Detail and the created date in Info, with no quantity or
                        // location.
                        batchContainer.DisclosureIndicator = true;
                        list.Add(batchContainer);
                    }

                    if (itemDim.IsSerial)
                    {
                        // The serial count also falls back to 0 when serials is null, the same as
                        // the batch row in this method.
                        var serialContainer = new TableViewItemExtended(itemDim.SerialId, string.Format("{0} ({1})", SerialsTitle, serials?.Count ?? 0), string.Empty, Icon_Inventory_Barcode, itemDim, default(Color), Aspect.AspectFit, null, serials?.Select(i => new ObjChooserItem
                        {
                            Title = i.InventSerialId,
                            Detail = null,
                            Info = i.Qty.ToString(CultureInfo.CurrentCulture),
                            Image = i.Qty > 0
                                ? new Image { Source = Icon_Inventory_Item }
                                : new Image { Source = "queueFailed.png" },
                            TagObj = i
                        }).ToList(), from ? FromItemSectionName : ToItemSectionName, "");
                        serialContainer.DisclosureIndicator = true;
                        list.Add(serialContainer);
                    }
                }

                return list;
            }
            catch (Exception)
            {
                // Failures become the same translated ApplicationException as in
                // GetItemTransferValuesWithDimensions.
                throw new ApplicationException(TranslationService.Translated("An error occured while setting the dimensions"));
            }
        }

        /// <summary>
        /// WMS pallet variant; batch and serial choosers are not built, and the swipe rule follows
        /// the on-hand section.
        /// </summary>
        public static List<OnHandTableViewItem> GetTableViewItemExtendedValuesForWmsPallet(this itemdimcontainer itemDim, bool useDimensions = false)
        {
            // The dimensions path passes only the colour, size and config lists; the batches and
            // serials on itemDim are not read.
            var list = useDimensions
                ? GetTableViewItemExtendedValuesWithDimensionsForWmsPallet(itemDim, itemDim.Colours, itemDim.Sizes, itemDim.Configs)
                : GetTableViewItemExtendedValuesNoDimensions(itemDim);
            foreach (var item in list)
            {
                // Same swipe rule as GetTableViewItemExtendedValues: a row is swipeable only when
                // it reports IsOnHandSection.
                item.AllowSwipping = item.IsOnHandSection;
            }

            return list;
        }

        /// <summary>
        /// Rows for an item on a pallet: the item row, dimension choosers, plain batch and expiry
        /// text rows, and finally the quantity row.
        /// </summary>
        public static List<OnHandTableViewItem> GetTableViewItemExtendedValuesWithDimensionsForWmsPallet(this inventdimcontainer itemDim, List<colourlookupcontainer> colours, List<sizelookupcontainer> sizes, List<configlookupcontainer> configs)
        {
            try
            {
                var list = new List<OnHandTableViewItem>();
                var itemSec = new OnHandTableViewItem(itemDim.ItemName, itemDim.ItemId, !Util.IsNullOrWhiteSpace(itemDim.UnitId) ? itemDim.UnitId : !Util.IsNullOrWhiteSpace(itemDim.DefaultPickWmsLocationId) ? TranslationService.Translated("Default\n") + itemDim.DefaultPickWmsLocationId : "", Icon_Inventory_Item, itemDim, Aspect.AspectFit, null, null, ItemSectionName, "", false, !Util.IsNullOrWhiteSpace(itemDim.UnitId));
                if (itemDim.Image != null && itemDim.Image.Length > 0)
                {
                    itemSec.ImageSource = ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(itemDim.Image);
                    }
                   );
                }
                list.Add(itemSec);
                if ((colours != null && colours.Any()) || !string.IsNullOrWhiteSpace(itemDim.InventColourId))
                {
                    var cont = new OnHandTableViewItem(!string.IsNullOrWhiteSpace(itemDim.ColourName) ? itemDim.ColourName : itemDim.InventColourId, string.Format("{0} ({1})", ColoursTitle, colours?.Count ?? 1), string.Empty, Icon_Inventory_Colour, itemDim, Aspect.AspectFit, null, colours == null ? null : colours.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.InventColourId,
                        ImageName = Icon_Inventory_Colour,
                        Image = new Image { Source = Icon_Inventory_Colour },
                        TagObj = i
                    }).ToList(), ItemSectionName, "", true);
                    // Dimension choosers always show the disclosure arrow here and pass true as
                    // the last constructor flag.
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }
                if ((sizes != null && sizes.Any()) || !string.IsNullOrWhiteSpace(itemDim.InventSizeId))
                {
                    var cont = new OnHandTableViewItem(!string.IsNullOrWhiteSpace(itemDim.SizeName) ? itemDim.SizeName : itemDim.InventSizeId, string.Format("{0} ({1})", SizesTitle, sizes?.Count ?? 1), string.Empty, Icon_Inventory_Size, itemDim, Aspect.AspectFit, null, sizes == null ? null : sizes.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.InventSizeId,
                        ImageName = Icon_Inventory_Size,
                        Image = new Image { Source = Icon_Inventory_Size },
                        TagObj = i
                    }).ToList(), ItemSectionName, "",true);
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }
                if ((configs != null && configs.Any()) || !string.IsNullOrWhiteSpace(itemDim.ConfigId))
                {
                    var cont = new OnHandTableViewItem(!string.IsNullOrWhiteSpace(itemDim.ConfigName) ? itemDim.ConfigName : itemDim.ConfigId, string.Format("{0} ({1})", ConfigsTitle, configs?.Count ?? 1), string.Empty, Icon_Inventory_Config, itemDim, Aspect.AspectFit, null, configs == null ? null : configs.Select(i => new ObjChooserItem
                    {
                        Title = i.Name,
                        Detail = i.ConfigId,
                        ImageName = Icon_Inventory_Config,
                        Image = new Image { Source = Icon_Inventory_Config },
                        TagObj = i
                    }).ToList(), ItemSectionName, "",true);
                    cont.DisclosureIndicator = true;
                    list.Add(cont);
                }

                //Batch
                if (!string.IsNullOrWhiteSpace(itemDim.BatchId))
                {
                    // The batch row here depends on a non-blank BatchId rather than on IsBatch,
                    // and it has no chooser list.
                    var batchContainer = new OnHandTableViewItem("Batch: " + itemDim.BatchId, "", "", Icon_Inventory_Batch, itemDim, Aspect.AspectFit, null, null, ItemSectionName, "", false, false);
                    list.Add(batchContainer);
                }
                // The expiry row is added only when BatchExp is set.
                if (itemDim.BatchExp != default)
                {
                    // The expiry row shows the formatted date as its main text and the translated
                    // "Batch Expiry" as its second text.
                    var batchExpiryContainer = new OnHandTableViewItem(itemDim.BatchExp.ToString("dd/MM/yy", CultureInfo.CurrentCulture) ?? "", TranslationService.Translated("Batch Expiry"), "", Icon_Inventory_Batch, itemDim, Aspect.AspectFit, null, null, ItemSectionName, "", false, false);
                    list.Add(batchExpiryContainer);
                }

                // The quantity row is always added last, showing DefaultQty.
                var qtyContainer = new OnHandTableViewItem(string.Format("{0}",itemDim.DefaultQty), TranslationService.Translated("Qty"), "", Icon_Inventory_Box, itemDim, Aspect.AspectFit, null, null, ItemSectionName, "", false, false);
                // DefaultQty is formatted with a composite "{0}" format and is shown under the
                // translated "Qty" label.
                list.Add(qtyContainer);
                return list;
            }
            catch (Exception)
            {
                // Any failure becomes a plain Exception with a fixed untranslated message, as in
                // GetTableViewItemExtendedValuesWithDimensions.
                throw new Exception("An error occured while setting the dimensions");
            }
        }
    }
}
