/*
 * Serves the transactions screen. ScanItem hands barcode resolution to ItemScanningBusinessLogic,
 * resolved from the container on each call, and RetrieveLatestTransactions asks the inventory
 * service, created once in the constructor, for an item's transactions. Both methods log and
 * rethrow failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SOLRIFEN;
using Model.Tools;
using XF.QuickCount.Utils.Extentions;
using XF.QuickCount.Databases;
using Autofac;
using XF.QuickCount.Model.Constants;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ServiceCalls.Interfaces;
using Shell.PCL.Components;

namespace XF.QuickCount.BusinessLogic
{
	public class TransactionsBusinessLogic
	{
		private IWcfInventoryService _service;

		public TransactionsBusinessLogic(WcfInventoryClient client)
		{
			_service = client.CreateInventoryService();
		}

		public async Task<itemdimcontainer> ScanItem(string barcode)
		{
			try
			{
				var barcodeProcessor = ComponentsContainer.Context.Resolve<ItemScanningBusinessLogic>();
				return await barcodeProcessor.ScanBarcodeAsync(barcode);
			}
			catch (Exception exc)
			{
				Solrifen.Log(exc.Message, exc);
				throw exc;
			}
		}

		public async Task<List<ItemTransContainer>> RetrieveLatestTransactions(string itemId, string locationFilter)
		{
			try
			{
				var latestTransactions = _service.GetItemTransactions(itemId);
				// A blank filter keeps every transaction. Otherwise the location id is compared
				// ignoring case, and transactions without a location are dropped.
				if (!locationFilter.IsNullOrWhiteSpace())
				{
					latestTransactions =
						latestTransactions
							?.Where(t => t.inventDimLocation?.InventLocationId?.Equals(locationFilter, StringComparison.CurrentCultureIgnoreCase) ?? false)
							?.ToList();
				}

				// Sorts newest first by transDate; the result is null when the service returns
				// null.
				var retval = latestTransactions?
					.OrderByDescending(t => t.transDate)
					?.ToList();
				return retval;
			}
			catch (Exception exc)
			{
				Solrifen.Log(exc.Message, exc);
				throw exc;
			}
		}
	}
}
