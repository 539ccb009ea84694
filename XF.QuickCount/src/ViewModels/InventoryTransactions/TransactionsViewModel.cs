/*
 * Holds the transaction list handed over as the first navigation argument, for the page to bind
 * to.
 */
using System.Collections.Generic;
using PortableTools.MVVMHelpers;
using XF.QuickCount.Model.DataModels;

namespace XF.QuickCount.ViewModels.InventoryTransactions
{
    /// <summary>The latest transactions of an item (TransactionsView), newest first.</summary>
    public class TransactionsViewModel : BaseViewModel
    {
        private List<ItemTransContainer> _transactions;

        public List<ItemTransContainer> Transactions
        {
            get => _transactions;
            set { _transactions = value; OnPropertyChanged(); }
        }

        /// <summary>args[0]: List&lt;ItemTransContainer&gt;.</summary>
        public override void Init(params object[] args)
        {
            base.Init(args);
            // With no argument, or an argument that is not a List<ItemTransContainer>,
            // Transactions is null.
            Transactions = args.Length > 0 ? args[0] as List<ItemTransContainer> : null;
        }
    }
}
