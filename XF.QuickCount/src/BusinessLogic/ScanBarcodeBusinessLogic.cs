/*
 * Resolves scanned barcodes into item or location dimension containers through the inventory
 * service and reads their on-hand stock. ScanBarcode checks that the barcode resolved, then
 * branches: an item has its dimensions set through InventoryModelHelper before the on-hand query,
 * while a location is either handed to the caller's callback after the configured location filter
 * check, or queried for on-hand like an item. QuickScanBarcodeAsync and GetLocationAsync only
 * resolve, and throw BarcodeNotResolvedException rather than return an invalid container.
 * GetOnHand repeats the on-hand lookup for a container that was already resolved.
 */
using System.Threading.Tasks;
using SOLRIFEN;
using SOLRIFEN.Tools;
using XF.QuickCount.ServiceCalls.Interfaces;
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Model.Tools;
using Model.Types;
using Model.Types.AppConfig;
using XF.QuickCount.Exceptions;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.Utils.Extentions;

namespace XF.QuickCount.BusinessLogic
{
	public class ScanBarcodeBusinessLogic
	{
		private IWcfInventoryService _service;
		private WmsLocationBusinessLogic _locationBl;
		/// <summary>
		/// Read from the app config on every access, with an empty string when the setting is
		/// absent, so a changed filter applies to the next scan.
		/// </summary>
		public string AppConfig_Inventory_InventLocationFilter => (string) AppConfig.GetConfigValue(
			"InventLocationFilter", ConfigKeyType.String, "");
		
		public ScanBarcodeBusinessLogic(WcfInventoryClient serviceClient, WmsLocationBusinessLogic locationBl)
		{
			_service = serviceClient.CreateInventoryService();
			_locationBl = locationBl;
		}

		/// <summary>
		/// Returns the resolved container with its on-hand list, or a pair of nulls when the
		/// barcode does not resolve. Location barcodes go to fetchWMSLocationDetails when it is
		/// supplied.
		/// </summary>
		public async Task<KeyValuePair<inventdimcontainer, List<onhandcontainer>>> ScanBarcode(string barcode,
			Func<locationdimcontainer, Task<KeyValuePair<inventdimcontainer, List<onhandcontainer>>>> fetchWMSLocationDetails = null)
		{
			// Each scan records two analytics events that carry the same organization, enrollment
			// and user values under different event names.
			Analytics.TrackEvent("Features Usage", new Dictionary<string, string> {
				{ "Feature", "Scanning" },
				{ "Organization", Solrifen.ServiceHeader?.AccountName},
				{ "Enrollment", Solrifen.ServiceHeader?.EnrollmentKey },
				{ "User", Util.EmployeeNumber},
			});
			Analytics.TrackEvent("Scanning", new Dictionary<string, string> {
				{ "Feature Usage", "Scanning" },
				{ "Organization", Solrifen.ServiceHeader?.AccountName},
				{ "Enrollment", Solrifen.ServiceHeader?.EnrollmentKey },
				{ "User", Util.EmployeeNumber},
			});
			
			// The service calls here are synchronous, so this async method runs on the caller's
			// thread until it awaits the callback.
			var inventContainer = _service.GetInventDimFromBarcode(barcode, string.Empty);
			if (!inventContainer.IsValidInventDimContainer)
				return new KeyValuePair<inventdimcontainer, List<onhandcontainer>>(null, null);

			// Both containers come from the one resolved result; IsItem later decides which of
			// them is returned as the key.
			var itemDimContainer = itemdimcontainer.FromInventDimContainer(inventContainer);
			var locationDimContainer = locationdimcontainer.FromInventDimContainer(inventContainer);

			List<onhandcontainer> onHandCont;

			// A location barcode with no callback skips both branches and falls through to the
			// on-hand query with its location container.
			if (inventContainer.IsItem)
			{
				InventoryModelHelper.SetDim(itemDimContainer);
			}
			else if(fetchWMSLocationDetails != null)
			{
				var locationFilter = AppConfig_Inventory_InventLocationFilter;
				// An empty filter accepts any location; otherwise the scanned warehouse must match
				// it, case-insensitively, or scanning stops with an exception.
				if (!locationFilter.IsNullOrWhiteSpace()
					&& !locationFilter.Equals(locationDimContainer.InventLocationId, StringComparison.CurrentCultureIgnoreCase))
				{
					throw new Exception(TranslationService.Translated("Location scanned is different than Location Filter set in settings."));
				}
				// The callback's pair is returned as it is, so the on-hand query below is not run
				// for this path.
				return await fetchWMSLocationDetails?.Invoke(locationDimContainer);
			}
			
			// Items are queried with an empty location container, so stock is matched by item
			// dimensions alone; locations pass the scanned location.
			onHandCont = _service.GetOnHand(
				itemDimContainer,
				(inventContainer.IsItem) ? new locationdimcontainer() : locationDimContainer);

			if (inventContainer.IsItem)
				return new KeyValuePair<inventdimcontainer, List<onhandcontainer>>(itemDimContainer, onHandCont);
			else
				return new KeyValuePair<inventdimcontainer, List<onhandcontainer>>(locationDimContainer, onHandCont);
		}

		/// <summary>
		/// Throws BarcodeNotResolvedException instead of returning an invalid container.
		/// </summary>
		public async Task<inventdimcontainer> QuickScanBarcodeAsync(string barcode)
		{
			var inventContainer = _service.GetInventDimFromBarcode(barcode, string.Empty);
			if (!inventContainer.IsValidInventDimContainer)
			{
				throw new BarcodeNotResolvedException(
					$"{TranslationService.Translated("Could not resolve barcode:")} {barcode}");
			}

			return inventContainer;
		}

		public async Task<locationdimcontainer> GetLocationAsync(string barcode)
		{
			// Resolves the barcode as a location only, judged by IsValidLocation rather than
			// IsValidInventDimContainer.
			var locationContainer = _service.GetLocationDimFromBarcode(barcode, string.Empty);
			if (!locationContainer.IsValidLocation)
			{
				throw new BarcodeNotResolvedException(
					$"{TranslationService.Translated("Could not resolve barcode:")} {barcode}");
			}

			return locationContainer;
		}

		public async Task<KeyValuePair<inventdimcontainer, List<onhandcontainer>>> GetOnHand(inventdimcontainer inventDim)
		{
			var itemDimContainer = itemdimcontainer.FromInventDimContainer(inventDim);
			var locationDimContainer = locationdimcontainer.FromInventDimContainer(inventDim);

			// Unlike ScanBarcode, the location part of an item container is passed as well, so an
			// item's on-hand can be narrowed to its location.
			List<onhandcontainer> onHandCont = _service.GetOnHand(itemDimContainer, locationDimContainer);

			if (inventDim.IsItem)
				return new KeyValuePair<inventdimcontainer, List<onhandcontainer>>(itemDimContainer, onHandCont);

			return new KeyValuePair<inventdimcontainer, List<onhandcontainer>>(locationDimContainer, onHandCont);
		}
	}
}
