/*
 * Holds the counting state in four fields (Item, Location, OnHand, Selected), which subclasses
 * fill from scans and UpdateView turns into grouped table rows and button states. A typed barcode
 * reaches the subclass's HandleScan. Tapping or selecting a line picks it, and the count command
 * opens the number editor. The editor's callback posts the count through CountLine and then lets
 * the subclass prepare the next count in AfterCount. Reset is virtual, so a subclass can keep part
 * of the state, as quick counting keeps its session location.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PortableTools.MVVMHelpers.Services;
using SOLRIFEN.Tools;
using Xamarin.Forms;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.Flags;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.Model.Table;
using XF.QuickCount.Models;
using XF.QuickCount.Utils.Converters;
using XF.QuickCount.ViewModels.Common;
using XF.QuickCount.ViewModels.Common.Details;

namespace XF.QuickCount.ViewModels.Count
{
    /// <summary>
    /// What the counting pages share: the scanned item and location, their on-hand lines, the line
    /// picked for counting, and counting it with a quantity from the number editor.
    /// </summary>
    public abstract class CountViewModelBase : ScanViewModel
    {
        protected readonly CountBusinessLogic CountBl;
        protected readonly WmsLocationBusinessLogic WmsBl;
        private readonly PrintingPreferencesBusinessLogic _printingPrefsBl;
        private ObservableCollection<LinesGroup<TableViewItem>> _itemsGroups;
        private bool _enableCount;
        private bool _enableCancel;
        private bool _canSkipLocation;
        /// <summary>
        /// When true, UpdateView leaves out on-hand lines flagged OpenCount. Reset does not touch
        /// it, so the choice lasts across counts.
        /// </summary>
        private bool _hideOpenCount;

        /// <summary>
        /// Subclasses and line picking set these fields, and Reset nulls all four. Selected is the
        /// line a count goes to, so EnableCount follows it.
        /// </summary>
        protected itemdimcontainer Item;
        protected locationdimcontainer Location;
        protected List<onhandcontainer> OnHand;
        protected onhandcontainer Selected;

        protected CountViewModelBase(IViewModelManager vmManager, CountBusinessLogic countBl, WmsLocationBusinessLogic wmsBl,
            PrintingPreferencesBusinessLogic printingPrefsBl) : base(vmManager)
        {
            CountBl = countBl;
            WmsBl = wmsBl;
            _printingPrefsBl = printingPrefsBl;
            ScanItemByKeyboardCommand = new Command(() =>
            {
                var barcode = TakeBarcode();
                // An empty barcode is dropped here, so HandleScan never gets null or empty.
                if (!string.IsNullOrEmpty(barcode))
                    HandleScan(barcode);
            });
            // SkipLocation throws when the item has no default location. It runs through Run, like
            // every other async step of these pages.
            SkipLocationCommand = new Command(() => Run(SkipLocation));
            ItemSelectedCommand = new Command<TableViewItem>(HandleRowTapped);
            // Unlike a row tap, this picks any row's on-hand line without checking AllowEdit. A
            // row whose Origin is not an on-hand line gives null, and SelectLine ignores it.
            SelectCommand = new Command<TableViewItem>(row => SelectLine(row?.Origin as onhandcontainer));
            // Counts the row's line straight to zero, without the number editor.
            CountToZeroCommand = new Command<TableViewItem>(row => Count(row?.Origin as onhandcontainer, 0));
            ShowHideOpenCountCommand = new Command(() => { _hideOpenCount = !_hideOpenCount; UpdateView(); });
            // Goes through the virtual Reset, so quick counting keeps its session location here
            // too.
            ResetCommand = new Command(() => { Reset(); UpdateView(); ScanningReady = true; });
            CountCommand = new Command(HandleCount);
            OpenLastCountedCommand = new Command(() => VmManager.PushNav<LastCountedViewModel>());
        }

        #region Bound properties and commands

        public ObservableCollection<LinesGroup<TableViewItem>> ItemsGroups
        {
            get => _itemsGroups;
            set { _itemsGroups = value; OnPropertyChanged(); }
        }

        public bool EnableCount
        {
            get => _enableCount;
            set { _enableCount = value; OnPropertyChanged(); }
        }

        public bool EnableCancel
        {
            get => _enableCancel;
            set { _enableCancel = value; OnPropertyChanged(); }
        }

        public bool CanSkipLocation
        {
            get => _canSkipLocation;
            set { _canSkipLocation = value; OnPropertyChanged(); }
        }

        /// <summary>Open-count lines (already counted in the open journal) can be hidden when there are any.</summary>
        public bool EnableShowOpenCount => OnHand?.Any(l => l.OpenCount) == true;

        public string ShowHideOpenCountTitle => (_hideOpenCount ? "Show open count" : "Hide open count").Translated();

        public ICommand ScanItemByKeyboardCommand { get; }
        public ICommand SkipLocationCommand { get; }
        public ICommand ItemSelectedCommand { get; }
        public ICommand SelectCommand { get; }
        public ICommand CountToZeroCommand { get; }
        public ICommand ShowHideOpenCountCommand { get; }
        public ICommand ResetCommand { get; }
        public ICommand CountCommand { get; }
        public ICommand OpenLastCountedCommand { get; }

        protected override ICommand ScanCommand => ScanItemByKeyboardCommand;

        #endregion

        public override void Init(params object[] args)
        {
            base.Init(args);
            // Reset is virtual. A subclass whose Reset needs its own data must store that data
            // before calling this Init, as quick counting stores its session location before
            // base.Init.
            Reset();
            UpdateView();
        }

        /// <summary>Handles a scanned or typed barcode (run on the screen's thread).</summary>
        protected abstract void HandleScan(string barcode);

        /// <summary>The entry's hint for the next scan.</summary>
        protected abstract string NextScanHint { get; }

        /// <summary>Whether the page can take the item's default location instead of a location scan.</summary>
        protected virtual bool SkipAllowed => false;

        /// <summary>Whether picking a line also takes the line's location.</summary>
        protected virtual bool LineSetsLocation => true;

        /// <summary>
        /// Overrides call this first and then restore whatever they keep.
        /// </summary>
        protected virtual void Reset()
        {
            Item = null;
            Location = null;
            OnHand = null;
            Selected = null;
        }

        /// <summary>
        /// Posts a regular count. Quick counting overrides this to post a quick count instead.
        /// </summary>
        protected virtual Task CountLine(double qty, onhandcontainer line) => CountBl.CountItemAsync(qty, line);

        /// <summary>Gets the page ready for the next count (run off the screen's thread).</summary>
        protected abstract Task AfterCount();

        /// <summary>Takes the location for the scanned item and picks its line (or a new one).</summary>
        protected void SetLocation(locationdimcontainer location)
        {
            Location = location;
            // The line is chosen from the on-hand list that the item scan loaded, so Item and
            // OnHand must already be set.
            Selected = CountBl.SelectItemOnHandContainer(Item, location, OnHand);
        }

        private async Task SkipLocation()
        {
            // Item is dereferenced here, so this relies on a scanned item. UpdateView offers
            // skipping only while Item is set and Location is not. The item's id stands in for the
            // barcode, with true as the first argument, where a real location scan on the item
            // page passes false.
            var location = await CountBl.ScanBarcodeItemLocations(true, Item.ItemId, Item, OnHand);
            // On failure Location stays null, so the page still asks for a location.
            if (location == null)
                throw new Exceptions.NotALocationException("No default location found for the item".Translated());
            SetLocation(location);
        }

        private void HandleRowTapped(TableViewItem row)
        {
            // Only rows shown as editable (TableViewItemExtended with AllowEdit) pick a line. A
            // row for the item itself opens the details, and other rows do nothing.
            if (row?.Origin is onhandcontainer line && row is TableViewItemExtended ext && ext.AllowEdit)
                SelectLine(line);
            else if (row?.Origin is itemdimcontainer)
                OpenDetails();
        }

        private void SelectLine(onhandcontainer line)
        {
            if (line == null)
                return;
            Selected = line;
            // A line of another item, such as on the location page, replaces Item with one built
            // from the line. The same item keeps the scanned Item object.
            if (Item == null || Item.ItemId != line.ItemId)
                Item = line.ToItemdimcontainer();
            // On the location page the scanned location stays. Elsewhere the line's location
            // replaces it.
            if (LineSetsLocation)
                Location = line.ToLocationdimcontainer();
            UpdateView();
        }

        private void HandleCount()
        {
            // Selected is captured now, so the editor's callback counts this line even if the
            // selection changes meanwhile.
            var line = Selected;
            if (line == null)
                return;
            // Decimals and zero are allowed. The callback ignores the editor's negate flag and
            // passes the quantity as given.
            VmManager.PushNav<NumberEditorViewModel>(string.Empty, "Counted quantity".Translated(), null, null, null,
                NumberConstraints.AllowDecimal | NumberConstraints.AllowSendZero, new Action<bool, double>((negate, qty) => Count(line, qty)), null);
        }

        private void Count(onhandcontainer line, double qty)
        {
            if (line == null)
                return;
            // Both steps run in order inside one Run with a busy text. If posting the count
            // throws, AfterCount is never reached.
            Run(async () =>
            {
                await CountLine(qty, line);
                await AfterCount();
            }, "Counting...".Translated());
        }

        /// <summary>Opens the item's details (info, on hand, reservations, BOMs; label printing).</summary>
        private void OpenDetails()
        {
            // The details page gets the item built by FromInventDimContainer, and an empty
            // location when none is set.
            var item = itemdimcontainer.FromInventDimContainer(Item);
            var location = Location ?? new locationdimcontainer();
            Run(async () =>
            {
                // The details page shows the preferred label printer, which the printing sync loads.
                if (_printingPrefsBl.InitializationTask == null)
                    await _printingPrefsBl.StartInitializationTask(false);
                // Awaiting the task, which is started first if it does not exist yet, ensures the
                // printing preferences are loaded before the page opens.
                await _printingPrefsBl.InitializationTask;
                // Lines without an item id are dropped, as UpdateView drops them from this page's
                // own list.
                var onhand = (await CountBl.GetItemOnHandContainer(item, null)).Where(l => !string.IsNullOrEmpty(l.ItemId)).ToList();
                Device.BeginInvokeOnMainThread(() => VmManager.PushNav<InventoryDetailsViewModel>(
                    item.GetTableViewItemValues(), item, location, null, onhand, item.ItemId, false));
            });
        }

        protected override void UpdateView()
        {
            // Rows are added in a fixed order: item, location, picked line, then on-hand lines.
            // GroupBy yields groups in order of first appearance, so the sections keep this order.
            var rows = new List<TableViewItem>();
            if (Item != null)
                rows.AddRange(Item.GetTableViewItemValues());
            if (Location != null)
                rows.AddRange(Location.GetTableViewOnhandLocationValues());
            if (Selected != null)
                rows.AddRange(Selected.GetInfoValues());
            // Lines without an item id never show. Open-count lines are left out only while
            // hidden.
            var lines = OnHand?.Where(l => !string.IsNullOrEmpty(l.ItemId) && !(_hideOpenCount && l.OpenCount)).ToList();
            if (lines != null)
                rows.AddRange(lines.GetOnhandItemTableViewValues());
            ItemsGroups = new ObservableCollection<LinesGroup<TableViewItem>>(rows.GroupBy(r => r.Section).Select(g =>
            {
                var group = new LinesGroup<TableViewItem> { Heading = g.Key };
                group.AddRange(g);
                return group;
            }));

            // Count needs a picked line, and cancel needs an item or a location. Skip shows only
            // on pages that allow it, after an item scan and before a location.
            EnableCount = Selected != null;
            EnableCancel = Item != null || Location != null;
            CanSkipLocation = SkipAllowed && Item != null && Location == null;
            Placeholder = NextScanHint;
            // Both are computed properties without setters, so their change events are raised
            // here.
            OnPropertyChanged(nameof(EnableShowOpenCount));
            OnPropertyChanged(nameof(ShowHideOpenCountTitle));
        }
    }
}
