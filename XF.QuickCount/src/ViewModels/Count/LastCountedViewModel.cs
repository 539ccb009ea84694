/*
 * Shows recently counted journal lines with a filter on the item id. Each activation reloads the
 * full list into _all, and UpdateView rebuilds Items from it. A filtered view keeps the lines
 * whose item id contains the filter, ignoring case. The scan command takes the trimmed entry text
 * as the filter, and clearing empties both the entry and the filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PortableTools.MVVMHelpers.Services;
using Xamarin.Forms;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ViewModels.Common;

namespace XF.QuickCount.ViewModels.Count
{
    /// <summary>The journal lines counted lately (LastCountedView), filtered by item id.</summary>
    public class LastCountedViewModel : ScanViewModel
    {
        private readonly CountBusinessLogic _countBl;
        /// <summary>
        /// _all starts empty, and a null result from GetLastCounted becomes an empty list, so
        /// UpdateView never enumerates null.
        /// </summary>
        private List<InventJournalTrans> _all = new List<InventJournalTrans>();
        private string _filter;
        private ObservableCollection<InventJournalTrans> _items;
        private bool _hasFiltersApplied;

        public LastCountedViewModel(IViewModelManager vmManager, CountBusinessLogic countBl) : base(vmManager)
        {
            _countBl = countBl;
            // The entry text is read directly and left in place. A null, empty or blank filter
            // shows all lines.
            KeyboardScanningCommand = new Command(() => { _filter = Barcode?.Trim(); UpdateView(); });
            ClearCommand = new Command(() => { Barcode = _filter = string.Empty; UpdateView(); });
        }

        public ObservableCollection<InventJournalTrans> Items
        {
            get => _items;
            set { _items = value; OnPropertyChanged(); }
        }

        public bool HasFiltersApplied
        {
            get => _hasFiltersApplied;
            set { _hasFiltersApplied = value; OnPropertyChanged(); }
        }

        public ICommand KeyboardScanningCommand { get; }

        public ICommand ClearCommand { get; }

        protected override ICommand ScanCommand => KeyboardScanningCommand;

        public override void OnActivate()
        {
            base.OnActivate();
            // Only _all is replaced here. Items changes only when UpdateView rebuilds it.
            Run(async () => _all = await _countBl.GetLastCounted() ?? new List<InventJournalTrans>());
        }

        protected override void UpdateView()
        {
            HasFiltersApplied = !string.IsNullOrWhiteSpace(_filter);
            // A line with no dim container or item id drops out of a filtered list, because the
            // lifted comparison with null is false. For example, the filter "ab" keeps item "XAB1"
            // and drops a line without an item id.
            Items = new ObservableCollection<InventJournalTrans>(HasFiltersApplied
                ? _all.Where(t => t.inventdimContainer?.ItemId?.IndexOf(_filter, StringComparison.OrdinalIgnoreCase) >= 0)
                : _all);
        }
    }
}
