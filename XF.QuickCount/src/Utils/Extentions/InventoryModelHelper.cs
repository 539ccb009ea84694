/*
 * Fills in display names for the dimensions of an item dimension container by loading lookup lists
 * from the inventory service for its item. Each Set*Dim method does work only when its Is flag is
 * true: it loads the lookup list onto the container and returns a matching name, or the raw id
 * when nothing matches. When the flag is false it returns "". SetDim runs the colour, config, size
 * and batch lookups at the same time and stores what they return.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ServiceCalls.Interfaces;
using Shell.PCL.Components;

namespace XF.QuickCount.Utils.Extentions
{
    public static class InventoryModelHelper
    {
        /// <summary>
        /// Populate itemdimcontainer dimension name
        /// </summary>
        public static void SetDim(this itemdimcontainer extDim)
        {
            // Each action writes a different property; the batch action writes BatchId back with
            // the result of SetBatchDim. SetSerialDim is not among them.
            Action[] actions = new Action[]
            {
                () => extDim.ColourName = extDim.SetColourDim(),
                () => extDim.ConfigName = extDim.SetConfigDim(),
                () => extDim.SizeName = extDim.SetSizeDim(),
                () => extDim.BatchId = extDim.SetBatchDim()
            };
            // Blocks until all four actions finish, so up to four service calls run at once; an
            // exception from any action comes out as an AggregateException.
            Parallel.ForEach(actions, getDim => getDim());
        }
        /// <summary>
        /// Example: with ConfigId "C1" and no lookup entry for "C1", the result is "C1"; with a
        /// match it is that entry's Name.
        /// </summary>
        public static string SetConfigDim(this itemdimcontainer item)
        {
            string result = string.Empty;
            if (item.IsConfig)
            {
                var wcfInventoryClientSvc = ComponentsContainer.Context.Resolve<WcfInventoryClient>().CreateInventoryService();
                item.Configs = wcfInventoryClientSvc.GetConfigLookup(item.ItemId);
                var configLookup = item.Configs.FirstOrDefault(i => i.ConfigId == item.ConfigId);
                result = (configLookup == null) ? item.ConfigId : configLookup.Name;
            }
            // A null Name or null id still comes back as "".
            return result ?? string.Empty;
        }
        public static string SetColourDim(this itemdimcontainer item)
        {
            string result = string.Empty;
            if (item.IsColor)
            {
                var wcfInventoryClientSvc = ComponentsContainer.Context.Resolve<WcfInventoryClient>().CreateInventoryService();
                item.Colours = wcfInventoryClientSvc.GetColourLookup(item.ItemId);
                var colorLookup = item.Colours.FirstOrDefault(i => i.InventColourId == item.InventColourId);
                // Same fallback as configs: the lookup name when found, otherwise the raw colour
                // id.
                result = (colorLookup != null) ? colorLookup.Name : item.InventColourId;
            }
            return result ?? string.Empty;
        }
        public static string SetSizeDim(this itemdimcontainer item)
        {
            string result = string.Empty;
            if (item.IsSize)
            {
                var wcfInventoryClientSvc = ComponentsContainer.Context.Resolve<WcfInventoryClient>().CreateInventoryService();
                item.Sizes = wcfInventoryClientSvc.GetSizeLookup(item.ItemId);
                var sizeLookup = item.Sizes.FirstOrDefault(i => i.InventSizeId == item.InventSizeId);
                result = (sizeLookup != null) ? sizeLookup.Name : item.InventSizeId;
            }
            return result ?? string.Empty;
        }
        /// <summary>
        /// Loads the batch list onto item.Batches but returns the batch id itself, not a name.
        /// </summary>
        public static string SetBatchDim(this itemdimcontainer item)
        {
            String result = String.Empty;
            if (item.IsBatch)
            {
                var wcfInventoryClientSvc = ComponentsContainer.Context.Resolve<WcfInventoryClient>().CreateInventoryService();
                item.Batches = wcfInventoryClientSvc.GetBatchLookUp(item.ItemId);
                var batchLookup = item.Batches.FirstOrDefault(i => i.InventBatchId == item.BatchId);
                result = item.BatchId;
            }
            return result ?? string.Empty;
        }
        /// <summary>
        /// Loads the serial list onto item.Serials and returns the serial id itself, or "" when
        /// IsSerial is false.
        /// </summary>
        public static string SetSerialDim(this itemdimcontainer item)
        {
            string result = string.Empty;
            if (item.IsSerial)
            {
                var wcfInventoryClientSvc = ComponentsContainer.Context.Resolve<WcfInventoryClient>().CreateInventoryService();
                item.Serials = wcfInventoryClientSvc.GetSerialLookUp(item.ItemId);
                var serialLookup = item.Serials.FirstOrDefault(i => i.InventSerialId == item.SerialId);
                result = item.SerialId;
            }
            return result ?? string.Empty;
        }
    }
}
