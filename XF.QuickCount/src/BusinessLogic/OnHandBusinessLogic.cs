/*
 * Queries on-hand stock for an item at a location, using empty containers in place of null
 * arguments. Any service failure is logged and turned into a null result, so callers must handle
 * null as well as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SOLRIFEN;
using SOLRIFEN.Model.Enums;
using XF.QuickCount.Exceptions;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ServiceCalls.Interfaces;
using XF.QuickCount.Utils.Extentions;

namespace XF.QuickCount.BusinessLogic
{
    public class OnHandBusinessLogic
    {
        IWcfInventoryService _service;

        public OnHandBusinessLogic(WcfInventoryClient client)
        {
            _service = client.CreateInventoryService();
        }

        public async Task<List<onhandcontainer>> GetOnhandAsync(itemdimcontainer item, locationdimcontainer location)
        {
            try
            {
                if(location == null)
                {
                    location = new locationdimcontainer();
                }

                var onhand = _service.GetOnHand(item ?? new itemdimcontainer(), location ?? new locationdimcontainer());

                return onhand;
            }
            catch(Exception e)
            {
                Solrifen.Log(e.Message, e);
                // On failure the exception is logged and null is returned instead of rethrown.
                return null;
            }
        }


    }
}
