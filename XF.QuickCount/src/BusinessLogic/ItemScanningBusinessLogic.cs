/*
 * Turns scanned barcodes into item and location records, can fill in an item's on-hand quantity,
 * and looks up or creates an item's batches. Each scan goes through the service barcode lookup, is
 * checked for validity and for being an item, is converted to an itemdimcontainer, and has SetDim
 * called on it before the optional quantity lookup. Failures surface as
 * BarcodeNotResolvedException, NotAnItemException or NotALocationException, and several methods
 * log before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using SOLRIFEN;
using SOLRIFEN.Model.Enums;
using SOLRIFEN.Tools;
using XF.QuickCount.Exceptions;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ServiceCalls.Interfaces;
using XF.QuickCount.Utils.Extentions;

namespace XF.QuickCount.BusinessLogic
{
    public class ItemScanningBusinessLogic
    {
        IWcfInventoryService _service;

        public ItemScanningBusinessLogic(WcfInventoryClient client)
        {
            _service = client.CreateInventoryService();
        }


        /// <summary>
        /// itemId is passed as the second argument of the barcode lookup. The default is an empty
        /// string.
        /// </summary>
        public async Task<itemdimcontainer> ScanBarcodeAsync(string barcode, bool retrieveQty = false, string itemId = "")
        {
            try
            {
                var invent = _service.GetInventDimFromBarcode(barcode,itemId);

                // Validity is checked before IsItem, so an unresolved barcode raises
                // BarcodeNotResolvedException rather than NotAnItemException.
                if (!invent.IsValidInventDimContainer)
                    throw new BarcodeNotResolvedException($"Could not resolve barcode: {barcode}");
                if (!invent.IsItem)
                    throw new NotAnItemException($"Scan did not return a valid item from barcode: {barcode}");

                var itemDim = itemdimcontainer.FromInventDimContainer(invent);
                itemDim.SetDim();

                if (retrieveQty)
                    itemDim.OnhandQty = RetieveQty(itemDim);

                return itemDim;
            }
            catch (FaultException<BarcodeNotResolvedFault>)
            {
                throw;
            }
            catch (Exception e)
            {
                Solrifen.Log(e.Message, e, DateTime.Now.TimeOfDay);
                throw;
            }
        }

        /// <summary>
        /// Follows the same steps as ScanBarcodeAsync but passes projectId as the second lookup
        /// argument and uses translated messages. It neither logs nor filters exceptions.
        /// </summary>
        public async Task<itemdimcontainer> ScanBarcodeWithProjectAsync(string barcode, string projectId, bool retrieveQty = false)
        {
            var invent = _service.GetInventDimFromBarcode(barcode, projectId);

            if (!invent.IsValidInventDimContainer)
                throw new BarcodeNotResolvedException(string.Format(TranslationService.Translated("Could not resolve barcode:") + " {0}", barcode));
            if (!invent.IsItem)
                throw new NotAnItemException(string.Format(TranslationService.Translated("Scan did not return a valid item from barcode:") + " {0}", barcode));

            var itemDim = itemdimcontainer.FromInventDimContainer(invent);
            itemDim.SetDim();

            if (retrieveQty)
                itemDim.OnhandQty = RetieveQty(itemDim);

            return itemDim;
        }

        public double RetieveQty(itemdimcontainer itemDim)
        {
            // On-hand stock is queried with an empty location, and a null response is treated as
            // an empty list.
            var onhand = _service.GetOnHand(itemDim, new locationdimcontainer()) ?? new List<onhandcontainer>();
            if (!onhand.Any())
                return 0;

            
            // Quantity is totalled across all returned rows. For example, rows of 3 and 4.5 give
            // 7.5, and no rows give 0.
            return onhand.Sum(i => i.Qty);
        }

        public async Task<locationdimcontainer> GetLocationAsync(string barcode)
        {
            var location = _service.GetLocationDimFromBarcode(barcode, string.Empty);
            if (!location.IsValidLocation)
                throw new NotALocationException(string.Format(TranslationService.Translated("No valid location found with barcode:") + " {0}", barcode));
            
            return location;
        }

        public async Task<List<onhandcontainer>> GetOnhandAsync(itemdimcontainer item, locationdimcontainer location)
        {
            // A null item or location is replaced by an empty container before the query. The
            // result is returned as-is and may be null.
            return _service.GetOnHand(item ?? new itemdimcontainer(), location ?? new locationdimcontainer());
        }


        public async Task GetItemBatches(itemdimcontainer item)
        {
            try
            {
                var batches = _service.GetBatchLookUp(item.ItemId);
                // When the service returns no batches, item.Batches is left as it was rather than
                // cleared.
                if (batches == null || batches.Count<=0) return;
                // Only batches whose ItemId matches the item are kept.
                item.Batches = batches?.Where(i => i.ItemId == item.ItemId).ToList();
            }
            catch(Exception e)
            {
                Solrifen.Log(e.Message, e);
                throw;
            }
            
        }

        public async Task<string> CreateBatch(itemdimcontainer item, string batch, DateTime expDate)
        {
            try
            {
                // The item's name and id are sent along with the batch and expiry date. The
                // service's result string is returned unchanged.
                var result = _service.CreateBatchId(batch, item.ItemName, item.ItemId, expDate);
                return result;
            }
            catch (Exception e)
            {
                Solrifen.Log(e.Message, e);
                throw;
            }
        }
    }
}
