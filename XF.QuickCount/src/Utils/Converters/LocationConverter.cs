/*
 * Converts on-hand records into location and item dimension containers and asks the inventory
 * service for an item's default warehouse location. Both converters copy fields one to one and set
 * each Is flag from whether the matching dimension id holds any non-blank text. GetDefaultLocation
 * and GetDefaultLocationId briefly change the item's location before calling the service, then put
 * the saved location back on success and on failure, so callers get the item back as it was.
 * Service errors are passed on to the caller.
 */
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ServiceCalls.Interfaces;
using Shell.PCL.Components;
using Model.Types.AppConfig;
using Model.Tools;
using System;
using Autofac;
using SOLRIFEN;
using SOLRIFEN.Model.Enums;

namespace XF.QuickCount.Utils.Converters
{
    public static class LocationConverter
    {
        /// <summary>
        /// Copies only site, warehouse, pallet, location and dimension ids, with no item id or
        /// quantity; IsBatch is true for a batch id like "B1" and false for null, "" or "  ".
        /// </summary>
        public static locationdimcontainer ToLocationdimcontainer(this onhandcontainer onhand)
        {
            var result = new locationdimcontainer()
            {
                BatchId = onhand.InventBatchId,
                ConfigId = onhand.InventConfigId,
                InventColourId = onhand.InventColorId,
                InventLocationId = onhand.InventLocationId,
                InventSiteId = onhand.InventSiteId,
                InventSizeId = onhand.InventSizeId,
                SerialId = onhand.InventSerialId,
                WMSLocationId = onhand.WMSLocationId,
                WMSPalletId = onhand.WMSPalletId,
                IsBatch = !Util.IsNullOrWhiteSpace(onhand.InventBatchId),
                SiteName = onhand.SiteName,
                LocationName = onhand.LocationName,
                WMSLocationType = onhand.WMSLocationType
            };
            return result;
        }

        /// <summary>
        /// Like ToLocationdimcontainer but also carries item id, name and Qty (as OnhandQty); each
        /// Is flag is true only when its id is not null or whitespace.
        /// </summary>
        public static itemdimcontainer ToItemdimcontainer(this onhandcontainer onhand)
        {
            var result = new itemdimcontainer()
            {
                BatchId = onhand.InventBatchId,
                ConfigId = onhand.InventConfigId,
                InventColourId = onhand.InventColorId,
                InventLocationId = onhand.InventLocationId,
                InventSizeId = onhand.InventSizeId,
                ItemId = onhand.ItemId,
                ItemName = onhand.ItemName,
                SerialId = onhand.InventSerialId,
                WMSLocationId = onhand.WMSLocationId,
                WMSPalletId = onhand.WMSPalletId,
                InventSiteId = onhand.InventSiteId,
                OnhandQty = onhand.Qty,
                SiteName = onhand.SiteName,
                LocationName = onhand.LocationName,
                WMSLocationType = onhand.WMSLocationType,
                IsBatch = !Util.IsNullOrWhiteSpace(onhand.InventBatchId),
                IsColor = !Util.IsNullOrWhiteSpace(onhand.InventColorId),
                IsConfig = !Util.IsNullOrWhiteSpace(onhand.InventConfigId),
                IsSerial = !Util.IsNullOrWhiteSpace(onhand.InventSerialId),
                IsSize = !Util.IsNullOrWhiteSpace(onhand.InventSizeId)
            };
            return result;
        }

        /// <summary>
        /// Has two modes: with AlwaysUseDefaultLocation on, the lookup runs with the warehouse
        /// blanked; otherwise it runs only when InventLocationFilter is non-blank, with that filter
        /// as the warehouse. Returns null if the mode is off and the filter is blank, or if the
        /// service gives a null or blank default location.
        /// </summary>
        public static locationdimcontainer GetDefaultLocation(this inventdimcontainer item)
        {
            locationdimcontainer result = null;
            bool alwaysuseDefLoc = (bool)AppConfig.GetConfigValue("AlwaysUseDefaultLocation", ConfigKeyType.Boolean, false);
            // The service is resolved once here and used by both branches.
            var wcfInventoryClientSvc = ComponentsContainer.Context.Resolve<WcfInventoryClient>().CreateInventoryService();
            string defaultLoc = (string)AppConfig.GetConfigValue("InventLocationFilter", ConfigKeyType.String, "");

            if (alwaysuseDefLoc)
            {
                // Snapshot of the current location, taken before any change, so the catch block
                // can restore it.
                locationdimcontainer currLoc = locationdimcontainer.FromInventDimContainer(item);

                try
                {
                    // Blanking the warehouse makes the service lookup run without the item's
                    // current warehouse.
                    item.ChangeLocation(new locationdimcontainer() { InventLocationId = string.Empty});
                    string defaultWHSLoc = wcfInventoryClientSvc.GetDefaultWMSLocation(item) ?? string.Empty;
                    if (!Util.IsNullOrWhiteSpace(defaultWHSLoc))
                    {
                        // Resolves the default location code to full location dimensions, with no
                        // warehouse passed.
                        result = wcfInventoryClientSvc.GetLocationDimFromBarcode(defaultWHSLoc, string.Empty);
                    }

                    item.ChangeLocation(currLoc);

                }
                catch (Exception ex)
                {
                    // Restore first, then log, then rethrow, so the item is intact even though the
                    // caller still sees the exception.
                    item.ChangeLocation(currLoc);
                    Solrifen.Log(ex.Message, ex, default(TimeSpan), DeviceLogLevel.Error, "");
                    throw;
                }
            }
            else
            {
                if (!Util.IsNullOrWhiteSpace(defaultLoc))
                {
                    locationdimcontainer currLoc = locationdimcontainer.FromInventDimContainer(item);

                    try
                    {
                        // The configured filter value stands in as the warehouse for the lookup.
                        item.ChangeLocation(new locationdimcontainer() { InventLocationId = defaultLoc});
                        string defaultWHSLoc = wcfInventoryClientSvc.GetDefaultWMSLocation(item) ?? string.Empty;
                        if (!Util.IsNullOrWhiteSpace(defaultWHSLoc))
                        {
                            // Unlike the other branch, the filter is passed as the warehouse when
                            // the location code is resolved.
                            result = wcfInventoryClientSvc.GetLocationDimFromBarcode(defaultWHSLoc, defaultLoc);
                        }

                        item.ChangeLocation(currLoc);
                    }
                    catch (Exception ex)
                    {
                        item.ChangeLocation(currLoc);
                        Solrifen.Log(ex.Message, ex, default(TimeSpan), DeviceLogLevel.Error, "");
                        throw;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns "" when the "Change Default Location" setting is true; otherwise returns the
        /// service's default location id looked up with the warehouse blanked, with null mapped to
        /// "". On failure the location is restored and the exception rethrown without logging.
        /// </summary>
        public static string GetDefaultLocationId(this inventdimcontainer item)
        {
            string result = string.Empty;

            if (!(bool)AppConfig.GetConfigValue("Change Default Location", ConfigKeyType.Boolean, false))
            {
                locationdimcontainer currLoc = locationdimcontainer.FromInventDimContainer(item);

                try
                {
                    item.ChangeLocation(new locationdimcontainer() { InventLocationId = string.Empty });
                    var wcfInventoryClientSvc = ComponentsContainer.Context.Resolve<WcfInventoryClient>().CreateInventoryService();
                    result = wcfInventoryClientSvc.GetDefaultWMSLocation(item) ?? string.Empty;

                    item.ChangeLocation(currLoc);
                }
                catch
                {
                    item.ChangeLocation(currLoc);
                    throw;
                }
            }

            return result;
        }
    }
}
