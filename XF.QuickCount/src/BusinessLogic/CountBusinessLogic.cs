/*
 * Coordinates the counting screen's scan-item and scan-location flow. Scanned barcodes are
 * resolved through the item-scanning logic. On-hand rows are fetched through the on-hand logic and
 * narrowed or picked to match the current item and location. A count is written back through the
 * inventory service. Callers keep the scanned item, the location and the on-hand list, and pass
 * them into each call. Most service-facing methods rethrow an exception's inner exception when it
 * has one, so callers see the underlying error rather than its wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XF.QuickCount.Model.DataModels;
using SOLRIFEN;
using XF.QuickCount.Exceptions;
using Autofac;
using XF.QuickCount.ServiceCalls;

using SOLRIFEN.Model;
using XF.QuickCount.Utils;
using SOLRIFEN.Model.Enums;
using Model.Tools;
using XF.QuickCount.Utils.Converters;

namespace XF.QuickCount.BusinessLogic
{
    public class CountBusinessLogic
    {
        private readonly ItemScanningBusinessLogic _itemScanningBl;
        private readonly OnHandBusinessLogic _onHandBl;
        /// <summary>
        /// Created once in the constructor from the injected client, and reused for every count,
        /// journal and batch call of this instance.
        /// </summary>
        private readonly XF.QuickCount.ServiceCalls.Interfaces.IWcfInventoryService _service;

        public CountBusinessLogic(ItemScanningBusinessLogic itemScanningBl, OnHandBusinessLogic onHandBl, XF.QuickCount.ServiceCalls.Interfaces.WcfInventoryClient client)
        {
            _itemScanningBl = itemScanningBl;
            _onHandBl = onHandBl;
            _service = client.CreateInventoryService();
        }

        public async Task<itemdimcontainer> ScanBarcodeItemAsync(string barcode, itemdimcontainer scannedItem, locationdimcontainer scannedLocation) 
        {
            try
            {
                // With an item already scanned but no location yet, no lookup is done and null is
                // returned, so a location must be scanned before another item replaces the current
                // one.
                if (scannedItem != null && scannedLocation == null)
                {
                    return null;
                }

                return await _itemScanningBl.ScanBarcodeAsync(barcode, false);
            }
            catch (Exception e)
            {
                // Throws the wrapped exception in place of its wrapper when one exists; otherwise
                // the original exception is rethrown unchanged.
                if (e.InnerException != null)
                    throw e.InnerException;

                throw;
            }

        }

        public async Task<locationdimcontainer> ScanBarcodeLocationAsync(string barcode, itemdimcontainer scannedItem, locationdimcontainer scannedLocation)
        {
            try
            {
                // Mirror of the item case: with a location held but no item yet, a second location
                // scan is ignored and null is returned.
                if (scannedLocation != null && scannedItem == null)
                {
                    return null;
                }

                var loc = await _itemScanningBl.GetLocationAsync(barcode);
                // A lookup that returns a location object not flagged as valid is turned into a
                // NotALocationException, so callers never receive an invalid location.
                if (!loc.IsValidLocation) 
                {
                    throw new NotALocationException("No valid location could be retrieved");
                }

                return loc;
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                    throw e.InnerException;

                throw;
            }

        }

        public async Task<List<onhandcontainer>> GetOnHandContainer(itemdimcontainer scannedItem, locationdimcontainer scannedLocation)
        {
            // Null arguments are replaced with empty containers, so the on-hand query always
            // receives objects and behaves as an unfiltered dimension.
            if (scannedItem == null)
                scannedItem = new itemdimcontainer();

            if (scannedLocation == null)
                scannedLocation = new locationdimcontainer();

            var onh = await _onHandBl.GetOnhandAsync(scannedItem, scannedLocation);
            // A null result becomes a one-element list holding a zero-quantity row, so callers do
            // not get null back from this method.
            if (onh == null)
            {
                onh = new List<onhandcontainer>();
                onh.Add(new onhandcontainer() { Qty = 0 });
            }

            return onh;

        }

        public async Task<List<onhandcontainer>> GetItemOnHandContainer(itemdimcontainer scannedItem, locationdimcontainer scannedLocation)
        {
            try
            {
                var onh = await _onHandBl.GetOnhandAsync(scannedItem ?? new itemdimcontainer(), scannedLocation ?? new locationdimcontainer());
                if (onh == null)
                {
                    onh = new List<onhandcontainer>();
                    onh.Add(new onhandcontainer() { Qty = 0 });
                }

                // The serial filter runs first and the batch filter then narrows its result. For
                // example, rows with serials A, B and B and a scanned serial B leave two rows; a
                // scanned batch then keeps only those of the two that match it.
                if (onh?.Count > 0)
                {
                    if (!global::Model.Tools.Util.IsNullOrWhiteSpace(scannedItem?.SerialId))
                    {
                        onh = onh.Where(onh => onh.InventSerialId == scannedItem.SerialId)?.ToList();
                    }
                }

                if (onh?.Count > 0)
                {
                    if (!global::Model.Tools.Util.IsNullOrWhiteSpace(scannedItem?.BatchId))
                    {
                        onh = onh.Where(onh => onh.InventBatchId == scannedItem.BatchId)?.ToList();
                    }
                }


                return onh;
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                    throw e.InnerException;

                throw;
            }
        }

        public async Task<List<onhandcontainer>> GetLocationOnHandContainer(itemdimcontainer scannedItem, locationdimcontainer scannedLocation)
        {
            // Unlike the other on-hand methods, the arguments are passed through unchanged,
            // including nulls.
            var onh = await _onHandBl.GetOnhandAsync(scannedItem, scannedLocation);
            if(onh == null)
            {
                onh = new List<onhandcontainer>();
                onh.Add(new onhandcontainer() { Qty = 0 });
            }

            return onh;

        }

        public async Task<locationdimcontainer> ScanBarcodeItemLocations(bool getDefaultLocation, string barcode, itemdimcontainer item, List<onhandcontainer> onhand)
        {
            // A blank barcode ends the call with null before the default-location branch, so an
            // empty default location id also yields null on the recursive call.
            if (global::Model.Tools.Util.IsNullOrWhiteSpace(barcode))
            {
                return null;
            }
            else if (getDefaultLocation)
            {
                // The item's default location id is fed back in as if it were a scanned barcode.
                // The recursive call runs with the flag cleared, so it takes the validation branch
                // and cannot recurse again.
                var defaultContainer = LocationConverter.GetDefaultLocationId(item.ToNewInventDimContainer());
                return await ScanBarcodeItemLocations(false, defaultContainer, item, onhand);
            }
            else
            {
                // Item dimensions are checked before any location lookup, so an item with invalid
                // dimensions fails even when the barcode is a real location.
                if (!item.DimValid)
                {
                    throw new ItemDimNotValidException("Item contains invalid dimensions");
                }

                var loc = await _itemScanningBl.GetLocationAsync(barcode);
                if (!loc.IsValidLocation)
                {
                    throw new NotALocationException("No valid location could be retrieved");
                }

                return loc;
            }
        }

        public async Task<itemdimcontainer> ScanBarcodeLocationItems(string barcode)
        {
            if (global::Model.Tools.Util.IsNullOrWhiteSpace(barcode))
            {
                return null;
            }

            var itemScanned = await _itemScanningBl.ScanBarcodeAsync(barcode, false);
            return itemScanned;
        }

        /// <summary>
        /// Returns the row of the on-hand list matching both item and location, or a freshly built
        /// row with those dimensions when none matches. A missing location yields null instead.
        /// </summary>
        public onhandcontainer SelectItemOnHandContainer(itemdimcontainer item, locationdimcontainer location, List<onhandcontainer> onhand)
        {
            if(location == null)
                return null;

            var onhValue = onhand?.FirstOrDefault(i => i.SameItemValues(item ?? new itemdimcontainer(), location ?? new locationdimcontainer()));
            if (onhValue == null)
            {
                onhValue = GetOnhandContainer(item, location);
            }

            return onhValue;
        }

        /// <summary>
        /// Counterpart of the item-side selection: here a missing item yields null. A new row is
        /// built from the dimensions when no listed row matches, or when the list is null.
        /// </summary>
        public onhandcontainer SelectLocationOnHandContainer(itemdimcontainer item, locationdimcontainer location, List<onhandcontainer> onhand)
        {
            if (item == null)
                return null;

            var onh = onhand?.FirstOrDefault(i => i.SameItemValues(item ?? new itemdimcontainer(), location ?? new locationdimcontainer())) ?? GetOnhandContainer(item, location);
            return onh;
        }

        /// <summary>
        /// Copies the item and location dimensions into a new on-hand row, with empty strings for
        /// anything missing. Qty is left at its default, and the row is not added to any list.
        /// </summary>
        private onhandcontainer GetOnhandContainer(itemdimcontainer item, locationdimcontainer location)
        {
            return new onhandcontainer()
            {
                ItemId = item?.ItemId ?? string.Empty,
                ItemName = item?.ItemName ?? string.Empty,
                InventConfigId = item?.ConfigId ?? string.Empty,
                InventSizeId = item?.InventSizeId ?? string.Empty,
                InventColorId = item?.InventColourId ?? string.Empty,
                InventSiteId = location?.InventSiteId ?? string.Empty,
                InventLocationId = location?.InventLocationId ?? string.Empty,
                WMSLocationId = location?.WMSLocationId ?? string.Empty,
                InventBatchId = item?.BatchId ?? string.Empty,
                InventSerialId = item?.SerialId ?? string.Empty
            };
        }

        public async Task<KeyValuePair<onhandcontainer, List<onhandcontainer>>?> UpdateOnhand(itemdimcontainer item, locationdimcontainer location)
        {
            try
            {
                // When both arguments are null, nothing is queried and the nullable result is
                // null, so callers must check HasValue.
                if (item != null || location != null)
                {
                    var onh = await _onHandBl.GetOnhandAsync(item ?? new itemdimcontainer(), location ?? new locationdimcontainer());
                    if (onh == null)
                    {
                        onh = new List<onhandcontainer>();
                        onh.Add(new onhandcontainer() { Qty = 0 });
                    }

                    var selectedOnhand = onh.FirstOrDefault(i => i.SameItemValues(item ?? new itemdimcontainer(), location ?? new locationdimcontainer()));
                    if (selectedOnhand == null)
                    {
                        selectedOnhand = GetOnhandContainer(item, location);
                    }

                    // Key is the selected or synthesized row and Value is the full fetched list. A
                    // synthesized key does not appear in the list.
                    return new KeyValuePair<onhandcontainer, List<onhandcontainer>>(selectedOnhand, onh);
                }
                
                return null;
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                    throw e.InnerException;

                throw;
            }
        }

        public bool ItemViewNeedReset(itemdimcontainer item, locationdimcontainer location)
        {
            // True only when a location is held with no item.
            return (item == null && location != null) ;
        }

        public bool LocationViewNeedReset(itemdimcontainer item, locationdimcontainer location)
        {
            // True only when an item is held with no location.
            return (location == null && item != null);
        }

        public async Task<bool> CountItemAsync(double qty, onhandcontainer selectedOnhand)
        {
            // The previous quantity is kept so the row can be restored if tracking or the service
            // call throws.
            var oldQty = selectedOnhand.Qty;
            try
            {
                // LastCounted is stamped before the try body can fail, and the catch block does
                // not restore it, so a failed count leaves the new date on the row.
                selectedOnhand.LastCounted = DateTime.Today;

                Microsoft.AppCenter.Analytics.Analytics.TrackEvent
                    ("Features Usage", new Dictionary<string, string> {
                { "Feature", "Counting" },
                { "Organization", Solrifen.ServiceHeader?.AccountName },
                { "Enrollment", Solrifen.ServiceHeader?.EnrollmentKey },
                { "User", Util.EmployeeNumber }});

                Microsoft.AppCenter.Analytics.Analytics.TrackEvent
                    ("Counting", new Dictionary<string, string> {
                { "Feature Usage", "Counting" },
                { "Organization", Solrifen.ServiceHeader?.AccountName },
                { "Enrollment", Solrifen.ServiceHeader?.EnrollmentKey },
                { "User", Util.EmployeeNumber }});

                selectedOnhand.Qty = qty;

                // The counted row is sent with the flag set to true. The method returns true only
                // when this call completes, and any failure propagates to the caller.
                _service.CountItem(selectedOnhand, true);
            }
            catch (Exception  )
            {
                // Restores only Qty, so the caller's row shows its pre-count quantity after a
                // failure.
                selectedOnhand.Qty = oldQty;
                throw;
            }
            
            return true;
        }

        /// <summary>
        /// Same flow as CountItemAsync, including the two tracking events and the rollback of Qty,
        /// but the row goes to the quick count operation, which takes no flag.
        /// </summary>
        public async Task<bool> CountItemQuickAsync(double qty, onhandcontainer selectedOnhand)
        {
            var oldQty = selectedOnhand.Qty;
            try
            {
                selectedOnhand.LastCounted = DateTime.Today;

                Microsoft.AppCenter.Analytics.Analytics.TrackEvent
                    ("Features Usage", new Dictionary<string, string> {
                { "Feature", "Counting" },
                { "Organization", Solrifen.ServiceHeader?.AccountName },
                { "Enrollment", Solrifen.ServiceHeader?.EnrollmentKey },
                { "User", Util.EmployeeNumber }});

                Microsoft.AppCenter.Analytics.Analytics.TrackEvent
                    ("Counting", new Dictionary<string, string> {
                { "Feature Usage", "Counting" },
                { "Organization", Solrifen.ServiceHeader?.AccountName },
                { "Enrollment", Solrifen.ServiceHeader?.EnrollmentKey },
                { "User", Util.EmployeeNumber }});


                selectedOnhand.Qty = qty;

                _service.CountItem_Quick(selectedOnhand);
            }
            catch (Exception)
            {
                selectedOnhand.Qty = oldQty;
                throw;
            }
            
            return true;
        }

        public async Task<List<InventJournalTrans>> GetLastCounted()
        {
            try
            {
                return _service.GetInventJournalTransForCounting("");
            }
            catch (Exception e)
            {
                // The error is logged before being rethrown, so callers still have to handle it.
                Solrifen.Log(e.Message, e);

                throw;
            }
        }

        public async Task GetItemBatches(itemdimcontainer item)
        {
            try
            {
                // Writes the result into item.Batches, keeping only batches whose ItemId equals
                // the item's. When the lookup returns null or an empty list, the existing Batches
                // value is left untouched.
                var batches = _service.GetBatchLookUp(item.ItemId);
                if (batches?.Count > 0)
                    item.Batches = batches?.Where(i => i.ItemId == item.ItemId)?.ToList();
            }
            catch (Exception e)
            {
                Solrifen.Log(e.Message, e);

                throw;
            }
        }

    }
}
