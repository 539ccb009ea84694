/*
 * Fetches production picks, receiving records, reservations and bills of materials for an item
 * from the inventory service, and uploads an item image. The query methods pass the service result
 * straight through, so a null from the service reaches the caller unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLRIFEN;
using SOLRIFEN.Model.Enums;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ServiceCalls.Interfaces;

namespace XF.QuickCount.BusinessLogic
{
    public class ItemInfoBusinessLogic
    {
        private readonly IWcfInventoryService _service;

        public ItemInfoBusinessLogic(WcfInventoryClient client)
        {
            _service = client.CreateInventoryService();
        }

        public async Task<List<ProductionPick>> GetProductionPicksAsync(itemdimcontainer item)
        {
            return _service.GetProductionPicks(item);
        }

        public async Task<List<ReceivingInfo>> GetReceivingInfosAsync(itemdimcontainer item)
        {
            return _service.GetReceivingInfos(item);
        }

        public async Task<List<Reservation>> GetReservationsAsync(itemdimcontainer item)
        {
            return _service.GetReservations(item);
        }

        public async Task<List<BOMInfo>> GetBOMsAsync(itemdimcontainer item)
        {
            return _service.GetBOMs(item);
        }

        /// <summary>
        /// Returns null both when nothing is uploaded (a null container, or a null or zero-length
        /// image) and when the upload succeeds. Only a failing service call gives a non-null
        /// result, which is the logged exception returned instead of thrown.
        /// </summary>
        public async Task<Exception> UploadInventContainer(inventdimcontainer inventDimContainer)
        {
            if (inventDimContainer == null) return null;
            if (inventDimContainer.Image == null || inventDimContainer.Image.Length == 0) return null;

            try
            {
                // The image is stored against the container's item id.
                _service.SetImage(inventDimContainer.Image, inventDimContainer.ItemId);
                return null;
            }
            catch(Exception e)
            {
                Solrifen.Log(e.Message, e);
                return e;
            }
        }


    }
}
