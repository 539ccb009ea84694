/*
 * Resolves a typed or scanned barcode to an item, fetches that item's latest transactions, and
 * opens the transactions page with the list. An empty barcode does nothing, and an empty result
 * becomes an error instead of a page.
 */
using System;
using System.Windows.Input;
using PortableTools.MVVMHelpers.Services;
using SOLRIFEN.Tools;
using Xamarin.Forms;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.ViewModels.Common;

namespace XF.QuickCount.ViewModels.InventoryTransactions
{
    /// <summary>Menu page of the item transactions (TransactionsItemScanView): scan or type the item.</summary>
    public class TransactionsItemScanViewModel : ScanViewModel
    {
        private readonly TransactionsBusinessLogic _transactionsBl;

        public TransactionsItemScanViewModel(IViewModelManager vmManager, TransactionsBusinessLogic transactionsBl) : base(vmManager)
        {
            _transactionsBl = transactionsBl;
            KeyboardScanningCommand = new Command(HandleScan);
        }

        public ICommand KeyboardScanningCommand { get; }

        protected override ICommand ScanCommand => KeyboardScanningCommand;

        private void HandleScan()
        {
            var barcode = TakeBarcode();
            if (string.IsNullOrEmpty(barcode))
                return;
            Run(async () =>
            {
                var item = await _transactionsBl.ScanItem(barcode);
                var transactions = await _transactionsBl.RetrieveLatestTransactions(item.ItemId, string.Empty);
                // Both null and an empty list throw inside Run, so no empty transactions page is
                // ever opened.
                if (transactions == null || transactions.Count == 0)
                    throw new InvalidOperationException("No transactions found.".Translated());
                // Navigation is posted to the main thread because it follows awaits inside Run.
                Device.BeginInvokeOnMainThread(() => VmManager.PushNav<TransactionsViewModel>(transactions));
            });
        }
    }
}
