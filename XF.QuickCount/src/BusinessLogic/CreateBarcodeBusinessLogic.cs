/*
 * Resolves a scanned barcode to an inventory item, fetches that item's colour, configuration and
 * size lookup lists, and asks the inventory service to register a new barcode for a chosen
 * combination of those dimensions. Every method calls the service synchronously inside an async
 * signature, so the work is finished before the task is returned.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLRIFEN.Tools;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ServiceCalls.Interfaces;

namespace XF.QuickCount.BusinessLogic
{
    public class CreateBarcodeBusinessLogic
    {
        IWcfInventoryService _service;

        public CreateBarcodeBusinessLogic(WcfInventoryClient client)
        {
            _service = client.CreateInventoryService();
        }

        public async Task<inventdimcontainer> GetInventDimContainerAsync(string id)
        {
            // An empty string is passed as the second lookup argument. A result that is not an
            // item raises an ApplicationException carrying the translated message followed by the
            // id.
            var invent = _service.GetInventDimFromBarcode(id, string.Empty);

            if (!invent.IsItem)
                throw new System.ApplicationException($"{TranslationService.Translated("Could not resolve item id")} {id}");

            return invent;
        }

        public async Task<List<colourlookupcontainer>> GetInventColourAsync(inventdimcontainer item)
        {
            // A null lookup result becomes an empty list, so callers can bind or iterate without
            // null checks. The config and size lookups below do the same.
            return _service.GetColourLookup(item.ItemId) ?? new List<colourlookupcontainer>();
        }

        public async Task<List<configlookupcontainer>> GetInventConfigAsync(inventdimcontainer item)
        {
            return _service.GetConfigLookup(item.ItemId) ?? new List<configlookupcontainer>();
        }

        public async Task<List<sizelookupcontainer>> GetInventSizeAsync(inventdimcontainer item)
        {
            return _service.GetSizeLookup(item.ItemId) ?? new List<sizelookupcontainer>();
        }

        public async Task<bool> CreateBarcode(inventdimcontainer item,string barcode)
        {
            var result = _service.CreateBarcodeFromInventDim(barcode,item);
            // Success means the service returned a non-blank string. Null, empty and
            // whitespace-only results all count as failure.
            return (!string.IsNullOrWhiteSpace(result));
        }
    }
}
