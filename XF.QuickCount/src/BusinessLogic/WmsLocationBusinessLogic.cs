/*
 * Resolves WMS locations for scanning. SyncLocations runs only when the "Check WMSLocation" config
 * flag is true. It downloads the inventory database, loads its locationdimcontainer table into
 * WMSLocations, and falls back to the inventory service when that table is empty.
 * StartSyncLocations starts it as LocationSyncingTask without waiting.
 * MatchLocationsByWMSLocationId filters only that cached list, so it finds nothing until a sync
 * has filled it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using SOLRIFEN;
using SOLRIFEN.Model.DeviceManagementService;
using SOLRIFEN.Tools;
using Model.Tools;
using XF.QuickCount.Databases;
using XF.QuickCount.Model.DataModels;
using Constants = XF.QuickCount.Model.Constants.Constants;
using Model.Types;
using Model.Types.AppConfig;
using XF.QuickCount.Utils.Extentions;
using XF.QuickCount.ServiceCalls.Interfaces;
using Shell.PCL.Components;
using PortableTools;

namespace XF.QuickCount.BusinessLogic
{
	public class WmsLocationBusinessLogic
	{
		private IWcfInventoryService _service;
		private ItemScanningBusinessLogic _itemScanBl;
		public Task<Exception> LocationSyncingTask { get; private set; }

		public List<locationdimcontainer> WMSLocations { get; private set; } = new List<locationdimcontainer>();
		public WmsLocationBusinessLogic(WcfInventoryClient client, ItemScanningBusinessLogic itemScanBl)
		{
			_service = client.CreateInventoryService();
			_itemScanBl = itemScanBl;
		}

		public async Task<locationdimcontainer> GetLocation(string locationId)
		{
			try
			{
				return await _itemScanBl.GetLocationAsync(locationId);
			}
			catch (Exception exc)
			{
				Solrifen.Log(exc.Message, exc);
				throw;
			}
		}

		internal List<locationdimcontainer> MatchLocationsByWMSLocationId(string wMSLocationId)
		{
			try
			{
				if (wMSLocationId.IsNullOrWhiteSpace()) return new List<locationdimcontainer>();
				if (WMSLocations == null || WMSLocations.Count <= 0) return new List<locationdimcontainer>();

				// The comparison ignores case, and several locations can share one id, so all
				// matches are returned.
				return WMSLocations
					.Where(wms => wms.WMSLocationId.Equals(wMSLocationId, StringComparison.CurrentCultureIgnoreCase))
					.ToList();
			}
			catch (Exception exc)
			{
				Solrifen.Log(exc.Message, exc);
				throw;
			}
		}

		/// <summary>
		/// Returns null at once; awaiting LocationSyncingTask gives the sync's own result.
		/// </summary>
		public async Task<Exception> StartSyncLocations(bool ignoreDate)
		{
			LocationSyncingTask = SyncLocations(ignoreDate);
			return null;
		}

		public async Task<Exception> SyncLocations(bool ignoreDate)
		{
			try
			{
				if (!(bool)AppConfig.GetConfigValue("Check WMSLocation", ConfigKeyType.Boolean, false))
					return null;

				var app = DeviceApp.FromInterface(SOLRIFEN.Tools.Instance.Resolve<SOLRIFEN.Model.Interafces.IPlatform>().GetAppInfo());

				// The download error is held rather than thrown. If the local table has rows they
				// are used and the error is returned; otherwise the service list replaces them and
				// null is returned.
				var exception = await Tool.DownloadDB<InventoryDb>(
					ignoreDate,
					Constants.InventoryServerFileName,
					app.BundleId,
					false,
					SettingsKey.InventoryWcfService
				);
				var _db = ComponentsContainer.Context.Resolve<InventoryDb>();
				WMSLocations = await Task.Run(() => _db.GetConnection().Table<locationdimcontainer>().ToList());
				if (WMSLocations?.Count > 0)
				{
					return exception;
				}

				WMSLocations = _service.GetWMSLocations();
				return null;
			}
			catch (Exception exc)
			{
				Solrifen.Log(exc.Message, exc);
				return exc;
			}
		}
	}
}
