/*
 * Drives an item details screen. Init takes seven positional arguments and fills the item,
 * location and row collections, the grouped rows, the printer list and the commands. OnActivate
 * then loads production picks and receipts, reservations and BOMs at the same time on a background
 * task, and merges the item's info rows with its on-hand rows into Items through RefreshTable.
 * Choosing a dimension value writes it into the shared Item, queries on-hand again and rewrites
 * that row. A photo is resized, stored on Item and uploaded. Each print request records pending
 * state, opens a quantity popup, and prints only when the popup is saved.
 */
using SOLRIFEN.Tools;
using RalmeRex.Printers.BusinessLogic;
using Model.Print;
using Model.Tools;
using Model.Types;
using Model.ViewModels;
using PortableTools.MVVMHelpers;
using PortableTools.MVVMHelpers.Services;
using Shell.PCL.UIComponents.ObjChooser;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.Helpers;
using Constants = XF.QuickCount.Model.Constants.Constants;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.Model.Table;
using XF.QuickCount.Models;
using XF.QuickCount.Utils.Converters;

namespace XF.QuickCount.ViewModels.Common.Details
{
    /// <summary>
    /// Item, ItemsInfo and the on-hand rows are shared by the dimension, photo and print handlers,
    /// which change them in place. Those handlers read and write these values from background tasks
    /// and the main thread alike.
    /// </summary>
    public class InventoryDetailsViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Used only by ResizeImage, first to measure a photo and then to scale it down when it is
        /// wider than the display.
        /// </summary>
        readonly IImageResizer _imageResizer;
        /// <summary>
        /// Read only in ValidatePrintSettings, to check whether a default printer setting exists
        /// when no printer is chosen.
        /// </summary>
        private SettingsViewModel _setVM;
        /// <summary>
        /// Runs the label prints and raises PrintDataSent and PrintingFinished. The handlers for
        /// those events are attached for each print and detach themselves.
        /// </summary>
        private PrintBusinessLogic _printVM;
        /// <summary>
        /// Supplies PrintersAvailable and the stored preferred printer index, and saves a new
        /// preferred index when the user picks another printer.
        /// </summary>
        private PrintingPreferencesBusinessLogic _ppvm;
        /// <summary>
        /// Handles all navigation here: it pushes the chooser, batch, history and details screens,
        /// and pops after a dimension choice.
        /// </summary>
        private readonly IViewModelManager _vmManager;
        /// <summary>
        /// A single chooser shared across selections. HandleDimentionDetail overwrites its items,
        /// title and command before each push, so nothing from an earlier row carries over.
        /// </summary>
        private readonly ObjectChooserViewModel _objChooserVm;
        /// <summary>
        /// Queries on-hand stock in UpdateOnhand and in HandleViewDetails. Both calls pass an empty
        /// location.
        /// </summary>
        private readonly OnHandBusinessLogic _onHandBl;
        /// <summary>
        /// Fetches the latest transactions for the history screen, keyed by item id and warehouse
        /// id.
        /// </summary>
        private TransactionsBusinessLogic _transBL;
        /// <summary>
        /// Translated once in the constructor. It is the only entry in Printers when no printer is
        /// available.
        /// </summary>
        private readonly string _noPrintersConst;
        #endregion

        #region Properties

        /// <summary>
        /// The image bytes are read again inside the stream factory, so the photo shown is whatever
        /// Item.Image holds when the stream opens. An item with no image, or a zero-length one,
        /// shows the placeholder file.
        /// </summary>
        public ImageSource DisplayImage =>
            Item?.Image?.Length > 0
                ? ImageSource.FromStream(() => new MemoryStream(Item.Image))
                : ImageSource.FromFile("item_placeholder.png");

        ObservableCollection<LinesGroup<TableViewItem>> itemsListGroups;

        /// <summary>
        /// The grouped form of ItemsList. It is rebuilt only by ItemsListChanged, not by the
        /// ItemsList setter, so the caller has to call ItemsListChanged after replacing ItemsList.
        /// </summary>
        public ObservableCollection<LinesGroup<TableViewItem>> ItemsListGroups
        {
            get => itemsListGroups;
            private set
            {
                itemsListGroups = value;
                OnPropertyChanged(nameof(ItemsListGroups));
            }
        }

        ObservableCollection<TableViewItem> _itemsList;

        /// <summary>
        /// The value must not be null, because UpdateItemsList groups it without a check. Setting
        /// ItemsList rebuilds GroupedItems but leaves ItemsListGroups as it was.
        /// </summary>
        public ObservableCollection<TableViewItem> ItemsList
        {
            get => _itemsList;
            set
            {
                _itemsList = value;
                OnPropertyChanged(nameof(ItemsList));
                UpdateItemsList();
            }
        }

        ObservableCollection<TableViewItem> _productionItems;

        /// <summary>
        /// Each assignment also rebuilds ProductionItemsGroups, one group per distinct Section in
        /// order of first appearance. For example, rows with sections A, B, A give group A with two
        /// rows and group B with one. A null value throws in the grouping.
        /// </summary>
        public ObservableCollection<TableViewItem> ProductionItems
        {
            get => _productionItems;
            set
            {
                _productionItems = value;
                OnPropertyChanged(nameof(ProductionItems));
                // The group heading is the Section key shared by the rows in that group.
                ProductionItemsGroups = new ObservableCollection<LinesGroup<TableViewItem>>(value.GroupBy(l => l.Section).Select(g =>
                {
                    var group = new LinesGroup<TableViewItem> { Heading = g.Key };
                    group.AddRange(g);
                    return group;
                }));
            }
        }

        ObservableCollection<LinesGroup<TableViewItem>> _productionItemsGroups;

        public ObservableCollection<LinesGroup<TableViewItem>> ProductionItemsGroups
        {
            get => _productionItemsGroups;
            private set
            {
                _productionItemsGroups = value;
                OnPropertyChanged(nameof(ProductionItemsGroups));
            }
        }

        ObservableCollection<LinesGroup<TableViewItem>> _reservationsListGroups;

        /// <summary>
        /// Rebuilt by ReservationsListChanged, which GetReservations calls right after it sets
        /// Reservations.
        /// </summary>
        public ObservableCollection<LinesGroup<TableViewItem>> ReservationsListGroups
        {
            get => _reservationsListGroups;
            private set
            {
                _reservationsListGroups = value;
                OnPropertyChanged(nameof(ReservationsListGroups));
            }
        }

        ObservableCollection<TableViewItem> _reservations;

        /// <summary>
        /// Unlike ProductionItems, this setter does not regroup, so the grouped view changes only
        /// when ReservationsListChanged runs.
        /// </summary>
        public ObservableCollection<TableViewItem> Reservations
        {
            get => _reservations;
            set
            {
                _reservations = value;
                OnPropertyChanged(nameof(Reservations));
            }
        }

        /// <summary>
        /// Filled by GetBoMs, and set to an empty collection when that query fails. Its backing
        /// field is declared further down beside _onHandItems.
        /// </summary>
        public ObservableCollection<TableViewItem> BOMsInfo
        {
            get => _bomInfo;
            set { _bomInfo = value; OnPropertyChanged(nameof(BOMsInfo)); }
        }

        itemdimcontainer _item;

        /// <summary>
        /// Only replacing the whole object raises a change. The photo flow and HandleObjSelected
        /// edit its fields in place through _item, which raises no event for Item.
        /// </summary>
        public itemdimcontainer Item
        {
            get => _item;
            set { _item = value; OnPropertyChanged(nameof(Item)); }
        }

        locationdimcontainer _location;

        /// <summary>
        /// Its warehouse and site are copied onto the item used for the production pick and receipt
        /// queries, so it must be set before OnActivate runs.
        /// </summary>
        public locationdimcontainer Location
        {
            get => _location;
            set { _location = value; OnPropertyChanged(nameof(Location)); }
        }

        ObservableCollection<LinesGroup<TableViewItem>> linesGroups;

        /// <summary>
        /// The grouped form of Items, rebuilt by HandleLinesChanged.
        /// </summary>
        public ObservableCollection<LinesGroup<TableViewItem>> LinesGroups
        {
            get => linesGroups;
            set
            {
                linesGroups = value;
                OnPropertyChanged(nameof(LinesGroups));
            }
        }

        ObservableCollection<TableViewItem> _items;

        /// <summary>
        /// Holds the combined rows that RefreshTable builds. Its setter does not regroup;
        /// RefreshTable calls HandleLinesChanged itself.
        /// </summary>
        public ObservableCollection<TableViewItem> Items
        {
            get => _items;
            set { _items = value; OnPropertyChanged(nameof(Items)); }
        }

        ObservableCollection<TableViewItem> _itemsInfo;

        /// <summary>
        /// The item's info rows. They are rebuilt whenever OnhItem is set, and HandleObjSelected
        /// edits single rows in place to show a chosen dimension.
        /// </summary>
        public ObservableCollection<TableViewItem> ItemsInfo
        {
            get => _itemsInfo;
            set { _itemsInfo = value; OnPropertyChanged(nameof(ItemsInfo)); }
        }

        ObservableCollection<TableViewItem> _onHandItems;
        ObservableCollection<TableViewItem> _bomInfo;

        public ObservableCollection<TableViewItem> OnHandItems
        {
            get => _onHandItems;
            set { _onHandItems = value; OnPropertyChanged(nameof(OnHandItems)); }
        }

        itemdimcontainer _onhItem;

        /// <summary>
        /// Setting this converts the item into info rows, so a later assignment throws away any
        /// in-place row edits made by HandleObjSelected.
        /// </summary>
        public itemdimcontainer OnhItem
        {
            get { return _onhItem; }
            set
            {
                _onhItem = value;
                OnPropertyChanged(nameof(OnhItem));
                ItemsInfo = new ObservableCollection<TableViewItem>(
                    TableViewConverter.GetTableViewItemValues(_onhItem, true, true, true));
            }
        }

        List<onhandcontainer> _onHand;

        /// <summary>
        /// The on-hand lines the rows are built from. UpdateOnhand writes _onHand directly and
        /// bypasses this setter, so HandleObjSelected rebuilds OnHandItems itself afterwards.
        /// </summary>
        public List<onhandcontainer> OnHand
        {
            get { return _onHand; }
            set
            {
                _onHand = value;
                OnPropertyChanged(nameof(OnHand));
                // This writes the backing field, so OnHandItems raises no change here. The rows
                // reach the screen only when RefreshTable copies them into Items.
                _onHandItems = new ObservableCollection<TableViewItem>(
                    TableViewConverter.GetOnhandLocationTableViewValues(_onHand));
            }
        }

        bool _setReportQuantityIsVisible;

        /// <summary>
        /// Shows or hides the quantity popup. The print commands open it, and
        /// HandleCancelSetReportQuantity closes it.
        /// </summary>
        public bool SetReportQuantityIsVisible
        {
            get => _setReportQuantityIsVisible;
            set
            {
                _setReportQuantityIsVisible = value;
                OnPropertyChanged(nameof(SetReportQuantityIsVisible));
            }
        }

        int _reportQty = 1;

        /// <summary>
        /// The label count for the next print. It starts at 1 and goes back to 1 every time the
        /// popup closes.
        /// </summary>
        public int ReportQty
        {
            get => _reportQty;
            set
            {
                _reportQty = value;
                OnPropertyChanged(nameof(ReportQty));
            }
        }

        string _printerName;

        /// <summary>
        /// Set once in Init to the name at the preferred index. Picking another printer changes
        /// PrinterIndex, not this value.
        /// </summary>
        public string PrinterName
        {
            get => _printerName;
            set
            {
                _printerName = value;
                OnPropertyChanged(nameof(PrinterName));
            }
        }

        List<string> _printers;

        /// <summary>
        /// Printer names for the picker. After Init the list is never empty, because the
        /// placeholder entry stands in when no printer exists.
        /// </summary>
        public List<string> Printers
        {
            get => _printers;
            set
            {
                _printers = value;
                OnPropertyChanged(nameof(Printers));
            }
        }

        public string ItemsSectionTitle => TranslationService.Translated("Items");

        /// <summary>
        /// The code printed on an item label. Init sets it to an empty string when the argument is
        /// null.
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// Taken from the seventh Init argument. A null argument gives false.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Set by HandleCellSwipped to the row that was last swiped.
        /// </summary>
        public TableViewItem SelectedItemTable { get; set; }

        /// <summary>
        /// Reads from _ppvm each time, so it may return null; callers use ?. and count checks.
        /// </summary>
        public List<PrinterObject> PrintersAvailable => _ppvm.PrintersAvailable;

        /// <summary>
        /// Set to ItemLabel in the constructor. The same key is used to load and to save the
        /// preferred printer, for location labels as well as item labels.
        /// </summary>
        public PrintingPreferenceKey CurrentPrintingPreferenceKey { get; set; }

        /// <summary>
        /// Loaded in Init. HandleSaveSetReportQuantity compares it with PrinterIndex to decide
        /// whether to save a new preference, and it is not updated after that save.
        /// </summary>
        public int PreferredPrinterIndex { get; private set; }

        /// <summary>
        /// Starts equal to PreferredPrinterIndex. The save handler maps it into PrintersAvailable,
        /// not into Printers.
        /// </summary>
        public int PrinterIndex { get; set; }

        /// <summary>
        /// At most one of the two pending flags is true. HandlePrint and HandlePrintlocation set
        /// them, and the save handler reads them and then clears both.
        /// </summary>
        public bool PendingPrintItem { get; private set; }

        public bool PendingPrintLocation { get; private set; }

        /// <summary>
        /// Holds the item barcode or the location code until the popup is saved or cancelled.
        /// Cancelling clears it to null.
        /// </summary>
        public string PendingBarcodeToPrint { get; private set; }

        #endregion

        #region Commands

        /// <summary>
        /// Init creates every command in this region, so each one stays null until Init has run.
        /// </summary>
        public ICommand SelectImageCommand { get; set; }

        public ICommand CellSwippedCommand { get; set; }

        public ICommand ViewHistoryCommand { get; set; }

        public ICommand ViewDetailsCommand { get; set; }

        public ICommand DimentionDetailCommand { get; set; }

        public ICommand PrintCommand { get; set; }

        public ICommand PrintLocationCommand { get; set; }

        public ICommand SaveSetReportQtyCommand { get; set; }

        public ICommand CancelSetReportQtyCommand { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the dependencies and sets the preference key and the placeholder text.
        /// Loading happens later in Init and OnActivate.
        /// </summary>
        public InventoryDetailsViewModel(
            ItemInfoBusinessLogic itemInfoBl,
            IImageResizer imageResizer,
            SettingsViewModel setVM,
            PrintBusinessLogic printVM,
            PrintingPreferencesBusinessLogic ppvm,
            IViewModelManager vmManager,
            ObjectChooserViewModel objChooserVm,
            OnHandBusinessLogic onHandBl,
            TransactionsBusinessLogic transBL)
        {
            _itemInfoBl = itemInfoBl;
            _imageResizer = imageResizer;
            _setVM = setVM;
            _printVM = printVM;
            _ppvm = ppvm;
            _vmManager = vmManager;
            _objChooserVm = objChooserVm;
            _onHandBl = onHandBl;
            _transBL = transBL;

            // Item labels are the default preference key, and no code here changes it.
            CurrentPrintingPreferenceKey = PrintingPreferenceKey.ItemLabel;
            _noPrintersConst = TranslationService.Translated("No Printers");
        }
        #endregion

        #region GroupedItems

        ObservableCollection<GroupedTableviewItem> _groupedItems;

        /// <summary>
        /// The rows of ItemsList grouped by section. UpdateItemsList rebuilds it every time
        /// ItemsList is set.
        /// </summary>
        public ObservableCollection<GroupedTableviewItem> GroupedItems
        {
            get { return _groupedItems; }
            set
            {
                _groupedItems = value;
                OnPropertyChanged(nameof(GroupedItems));
            }
        }

        /// <summary>
        /// Each GroupedTableviewItem gets one section's rows as a list plus that section's key. The
        /// groups follow the order in which each section first appears.
        /// </summary>
        void UpdateItemsList()
        {
            // This writes the backing field directly, so GroupedItems raises no change event when
            // ItemsList is replaced.
            _groupedItems = new ObservableCollection<GroupedTableviewItem>(
                ItemsList
                .GroupBy(section => section.Section)
                .Select(item => new GroupedTableviewItem(item.AsEnumerable().ToList())
                {
                    Section = item.Key
                })
                .ToList());
        }
        #endregion
        /// <summary>
        /// Backs the production pick, receipt, reservation and BOM queries and the image upload. It
        /// is set in the constructor together with the other dependencies.
        /// </summary>
        private readonly ItemInfoBusinessLogic _itemInfoBl;



        #region Overrides

        /// <summary>
        /// Each call replaces all of the screen's data and recreates the printer list and every
        /// command. Opening a screen therefore needs Init followed by OnActivate.
        /// </summary>
        public override void Init(params object[] args)
        {
            base.Init(args);
            // Init expects seven positional arguments in this order: item rows, item, location,
            // production rows, on-hand list, barcode, read-only flag. Arguments 0 to 2 are cast
            // without a null check, and setting ItemsList rebuilds the grouped rows through its
            // setter.
            ItemsList = new ObservableCollection<TableViewItem>((List<TableViewItem>)args[0]);
            Item = (itemdimcontainer)args[1];
            Location = (locationdimcontainer)args[2];
            // A null fourth argument gives an empty list. The ProductionItems setter still runs
            // and builds empty groups.
            ProductionItems = new ObservableCollection<TableViewItem>(
                args[3] != null ? (List<TableViewItem>)args[3] : new List<TableViewItem>());
            // The OnHand setter converts these lines into on-hand rows, which RefreshTable merges
            // later.
            OnHand = args[4] != null ? (List<onhandcontainer>)args[4] : new List<onhandcontainer>();
            Barcode = args[5] != null ? (string)args[5] : string.Empty;
            ReadOnly = args[6] != null ? (bool)args[6] : false;
            // Setting OnhItem rebuilds ItemsInfo from the item. RefreshTable reads ItemsInfo, so
            // this must happen before OnActivate runs.
            OnhItem = Item;

            // Builds ItemsListGroups, which the ItemsList setter above did not do.
            ItemsListChanged();

            // For example, two printers named A and B give ["A", "B"], while no printers, or a
            // null list, give just the placeholder.
            Printers = PrintersAvailable?.Count > 0
                ? PrintersAvailable.Select(p => p.Name).ToList()
                : new List<string> { _noPrintersConst };

            PreferredPrinterIndex = _ppvm.GetPreferredPrinterFromPreferenceIndex(CurrentPrintingPreferenceKey);
            // When no printers exist, Printers holds the single "No Printers" entry. In that case
            // the stored preferred index must be 0, or this indexer throws.
            PrinterName = Printers[PreferredPrinterIndex];
            // Both indexes start out equal, so saving the popup stores no new preference unless
            // the user changed printer.
            PrinterIndex = PreferredPrinterIndex;

            // The commands are built here and not in the constructor, so they point at the
            // handlers of the instance that Init has just loaded.
            SelectImageCommand = new Command(HandleShowAddImageOptions);
            ViewHistoryCommand = new Command<TableViewItem>(HandleViewHistory);
            ViewDetailsCommand = new Command<TableViewItem>(HandleViewDetails);
            CellSwippedCommand = new Command<object>(HandleCellSwipped);
            DimentionDetailCommand = new Command<TableViewItem>(HandleDimentionDetail);
            PrintCommand = new Command(HandlePrint);
            PrintLocationCommand = new Command<TableViewItem>(HandlePrintlocation);
            SaveSetReportQtyCommand = new Command(HandleSaveSetReportQuantity);
            CancelSetReportQtyCommand = new Command(HandleCancelSetReportQuantity);
        }

        /// <summary>
        /// Runs on every activation, so the three loaders query again each time. The work after the
        /// await runs on a background task, not on the main thread.
        /// </summary>
        public override void OnActivate()
        {
            base.OnActivate();

            ShowLoadingIndicator(TranslationService.Translated("Getting info..."));
            // The indicator is hidden and the table refreshed once the three loaders have
            // replaced their collections.
            Task.Run(async () =>
            {
                // Each loader catches its own exceptions and leaves an empty collection behind, so
                // WhenAll still completes when a query fails.
                await Task.WhenAll(GetProductionAndOrderLines(), GetReservations(), GetBoMs());
                HideLoadingIndicator();
                // RefreshTable merges only ItemsInfo and OnHandItems. The loaded production,
                // reservation and BOM rows appear only in their own collections.
                RefreshTable();
            });
        }
        #endregion

        #region ItemsList

        /// <summary>
        /// A null or empty ItemsList gives an empty collection, not null. Otherwise the rows are
        /// grouped by Section with the key as the heading; for example, sections Info, Info,
        /// Location give two groups of two and one rows.
        /// </summary>
        void ItemsListChanged()
        {
            if (ItemsList == null || ItemsList.Count <= 0)
            {
                ItemsListGroups = new ObservableCollection<LinesGroup<TableViewItem>>();
            }
            else
            {
                var groups = new List<LinesGroup<TableViewItem>>();
                foreach (var group in ItemsList.GroupBy(l => l.Section))
                {
                    if (group.Count() > 0)
                    {
                        var newGroup = new LinesGroup<TableViewItem>();
                        newGroup.AddRange(group.ToList());
                        newGroup.Heading = group.Key;
                        groups.Add(newGroup);
                    }
                }
                ItemsListGroups = new ObservableCollection<LinesGroup<TableViewItem>>(groups);
            }
        }

        /// <summary>
        /// Uses the same grouping rule as ItemsListChanged, applied to Reservations and stored in
        /// ReservationsListGroups.
        /// </summary>
        void ReservationsListChanged()
        {
            if (Reservations == null || Reservations.Count <= 0)
            {
                ReservationsListGroups = new ObservableCollection<LinesGroup<TableViewItem>>();
            }
            else
            {
                var groups = new List<LinesGroup<TableViewItem>>();
                foreach (var group in Reservations.GroupBy(l => l.Section))
                {
                    if (group.Count() > 0)
                    {
                        var newGroup = new LinesGroup<TableViewItem>();
                        newGroup.AddRange(group.ToList());
                        newGroup.Heading = group.Key;
                        groups.Add(newGroup);
                    }
                }
                ReservationsListGroups = new ObservableCollection<LinesGroup<TableViewItem>>(groups);
            }
        }
        #endregion

        #region TableElements

        /// <summary>
        /// Becomes true after the first successful load and stays true. The running flag below is
        /// true only while a load is in progress.
        /// </summary>
        bool _prodPicksAndOrderLinesRetrieved = false;
        bool _prodPicksAndOrderLinesRunning = false;
        /// <summary>
        /// The picks and receipts are awaited one after the other. If either call or either
        /// conversion throws, the catch logs the error and leaves ProductionItems empty, so no
        /// partial result is kept.
        /// </summary>
        private async Task GetProductionAndOrderLines()
        {
            _prodPicksAndOrderLinesRunning = true;
            try
            {
                // The lookup uses a copy of the item that carries the screen's warehouse and site.
                // That way Item itself is not changed by this query.
                var item = itemdimcontainer.FromInventDimContainer(Item, false);
                // Location must be set, because a null Location throws here and ends in the catch
                // with empty rows.
                item.InventLocationId = Location.InventLocationId;
                item.InventSiteId = Location.InventSiteId;
                var picks = await _itemInfoBl.GetProductionPicksAsync(item);
                var receipts = await _itemInfoBl.GetReceivingInfosAsync(item);
                var converted = new List<TableViewItemExtended>();
                // The pick rows come first and the receipt rows after them. Each converter is
                // given its own label string.
                converted.AddRange(TableViewConverter.GetProductionPickTableViewValues(picks, "Production BOMs"));
                converted.AddRange(TableViewConverter.GetReceivingInfoTableViewValues(receipts, "Orders"));
                // Assigning through the setter also rebuilds ProductionItemsGroups.
                ProductionItems = new ObservableCollection<TableViewItem>(converted);
                _prodPicksAndOrderLinesRetrieved = true;
            }
            catch (Exception ex)
            {
                // The elapsed time is logged as zero because this loader does not measure it.
                SOLRIFEN.Solrifen.Log("Update info failed", ex, default(TimeSpan), SOLRIFEN.Model.Enums.DeviceLogLevel.Fault, "GetProductionAndOrderLines");
                ProductionItems = new ObservableCollection<TableViewItem>();
            }
            finally
            {
                _prodPicksAndOrderLinesRunning = false;
            }
        }

        bool _reservationsRetrieved = false;
        bool _reservationsRunning = false;
        /// <summary>
        /// Queries reservations for Item as it stands, without the location copy used by the
        /// production query. It stores the converted rows and then regroups them.
        /// </summary>
        private async Task GetReservations()
        {
            _reservationsRunning = true;
            try
            {
                var reservations = await _itemInfoBl.GetReservationsAsync(Item);
                // The section keys computed here are not used. The converter produces the rows,
                // and ReservationsListChanged groups them by Section.
                var sections = reservations.GroupBy(i => i.ReservationType).Select(i => i.Key).ToArray();
                Reservations = new ObservableCollection<TableViewItem>(TableViewConverter.GetReservationTableViewValues(reservations));
                ReservationsListChanged();
                _reservationsRetrieved = true;
            }
            catch (Exception ex)
            {
                SOLRIFEN.Solrifen.Log("Update info failed", ex, default(TimeSpan), SOLRIFEN.Model.Enums.DeviceLogLevel.Fault, "GetReservations");
                Reservations = new ObservableCollection<TableViewItem>();
            }
            finally
            {
                _reservationsRunning = false;
            }
        }

        /// <summary>
        /// Unlike the two loaders above, this one keeps no running or retrieved flags. On failure
        /// it logs and leaves BOMsInfo empty.
        /// </summary>
        private async Task GetBoMs()
        {
            try
            {
                var boms = await _itemInfoBl.GetBOMsAsync(Item);
                BOMsInfo = new ObservableCollection<TableViewItem>(TableViewConverter.GetBOMTableViewValues(boms));
            }
            catch (Exception ex)
            {
                SOLRIFEN.Solrifen.Log("Update info failed", ex, default(TimeSpan), SOLRIFEN.Model.Enums.DeviceLogLevel.Fault, "GetBoMs");
                BOMsInfo = new ObservableCollection<TableViewItem>();
            }
        }
        #endregion

        /// <summary>
        /// The two option labels are translated once and kept, so the selected text can be compared
        /// with the same strings after the sheet closes.
        /// </summary>
        private void HandleShowAddImageOptions()
        {
            var optionOne = TranslationService.Translated("Pick image from album");
            var optionTwo = TranslationService.Translated("Capture image");

            // The action sheet is awaited inside a main-thread callback, so the handler returns
            // before the user chooses.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var action = await Acr.UserDialogs.UserDialogs.Instance
                    .ActionSheetAsync(
                        TranslationService.Translated("New Image"),
                        TranslationService.Translated("Cancel"), null, null,
                        optionOne,
                        TranslationService.Translated("Capture image"));

                // The capture branch runs only for the second option on a device that can capture.
                // The first option, or the second on a device without a camera, opens the album
                // picker; Cancel or a dismissed sheet does nothing.
                if (action == optionTwo && MediaPicker.IsCaptureSupported)
                    Device.BeginInvokeOnMainThread(() => HandleTakePhotoScenario());
                else if (action == optionOne || action == optionTwo)
                    Device.BeginInvokeOnMainThread(() => HandlePickPhotoScenario());
            });
        }

        /// <summary>
        /// The capture flow is started without being awaited. TakePhotoAsync itself returns at once
        /// after queuing its work.
        /// </summary>
        private void HandleTakePhotoScenario()
        {
            // IsBusy blocks a second photo flow while one is still running. Each flow clears it on
            // every path, including when the user cancels.
            if (IsBusy)
                return;
            TakePhotoAsync();
        }

        private void HandlePickPhotoScenario()
        {
            if (IsBusy)
                return;
            PickPhotoAsync();
        }

        /// <summary>
        /// Sets IsBusy, then captures on the main thread and loads the photo on a background task.
        /// A cancelled capture gives a null photo, which LoadPhotoAsync ignores, and IsBusy is then
        /// cleared.
        /// </summary>
        private void TakePhotoAsync()
        {
            IsBusy = true;
            var options = new MediaPickerOptions
            {
                Title = TranslationService.Translated("Capture Photo")
            };

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var photo = await MediaPicker.CapturePhotoAsync(options);

                    // Captured photos go through LoadPhotoAsync's default extension.
                    await Task.Run(async () =>
                    {
                        try
                        {
                            await LoadPhotoAsync(photo);

                            IsBusy = false;
                        }
                        catch (Exception e)
                        {
                            IsBusy = false;
                            ShowErrorAlert(e.Message, TranslationService.Translated("Failed!"));
                        }
                    });
                }
                catch (Exception ex)
                {
                    // A capture failure clears IsBusy with no alert. Only errors raised while
                    // loading or resizing show an alert.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Follows the same flow as TakePhotoAsync, except that a pick failure returns early and
        /// the extension comes from the picked file's MIME type.
        /// </summary>
        private void PickPhotoAsync()
        {
            try
            {
                IsBusy = true;
                var options = new MediaPickerOptions
                {
                    Title = TranslationService.Translated("Pick Photo")
                };

                Device.BeginInvokeOnMainThread(async () =>
                {
                    FileResult photo;
                    try
                    {
                        photo = await MediaPicker.PickPhotoAsync(options);
                    }
                    catch (Exception)
                    {
                        // A failed pick ends the flow quietly with no alert, just as a failed
                        // capture does.
                        IsBusy = false;
                        return;
                    }

                    await Task.Run(async () =>
                    {
                        try
                        {
                            // The extension is taken from the MIME type, so "image/png" gives
                            // "png"; a cancelled pick (null) is handled by LoadPhotoAsync.
                            await LoadPhotoAsync(photo, photo?.ContentType.Split('/').LastOrDefault());

                            IsBusy = false;
                        }
                        catch (Exception e)
                        {
                            IsBusy = false;
                            ShowErrorAlert(e.Message, TranslationService.Translated("Failed!"));
                        }
                    });
                });
            }
            catch (Exception e)
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns once the image is stored and the upload has started. The upload result arrives
        /// later through SaveChanges' own task.
        /// </summary>
        private async Task LoadPhotoAsync(FileResult photo, string extension = "jpg")
        {
            // canceled
            if (photo == null)
            {
                return;
            }
            byte[] data;
            // The source stream can be disposed right after the resize, because ResizeImage copies
            // it into its own buffer first.
            using (var stream = await photo.OpenReadAsync())
            {
                data = await ResizeImage(stream);
            }
            // The bytes are stored on the shared Item before the upload starts, so the new image
            // is shown even if the upload fails. Only an alert reports that failure.
            Item.Image = data;

            // This call is not awaited. SaveChanges starts the upload and returns right away.
            SaveChanges();

            // DisplayImage is computed from Item.Image, so this change event has to be raised by
            // hand for the view to read the new bytes.
            Device.BeginInvokeOnMainThread(() => OnPropertyChanged(nameof(DisplayImage)));
        }

        /// <summary>
        /// Uploads the whole Item container, not only the image. The indicator is hidden on both
        /// the success and the failure path.
        /// </summary>
        void SaveChanges()
        {
            ShowActivityIndicator("Uploading...");

            Task.Run(async () =>
            {
                try
                {
                    // The upload hands its error back instead of throwing it.
                    var uploadError = await _itemInfoBl.UploadInventContainer(Item);
                    if (uploadError != null)
                        throw uploadError;
                    HideActivityIndicator();
                }
                catch (Exception ex)
                {
                    HideActivityIndicator();
                    ShowErrorAlert(ex.Message, TranslationService.Translated("Failed!"));
                }
            });
        }

        /// <summary>
        /// Reads the whole stream into memory, measures it, and scales it only when its width
        /// exceeds the display width. Narrower images are returned byte for byte.
        /// </summary>
        protected async Task<byte[]> ResizeImage(Stream stream)
        {
            byte[] imageData;

            using (var ms = new MemoryStream())
            {
                // CopyTo reads synchronously, so the whole image is in memory before it is
                // measured.
                stream.CopyTo(ms);
                imageData = ms.ToArray();
            }

            var (width, height) = await _imageResizer.GetImageSize(imageData);
            var dispWidth = DeviceDisplay.MainDisplayInfo.Width;

            // Only images wider than the display are scaled down, keeping the aspect ratio.
            // Example: a 3000x2000 image on a 1500-wide display gives a ratio of 0.5, so the
            // result is 1500x1000.
            if (width > dispWidth)
            {
                var ratio = dispWidth / width;
                var dispHeight = height * ratio;
                return await _imageResizer.ResizeImage(imageData, (float)dispWidth, (float)dispHeight);
            }
            return imageData;
        }

        /// <summary>
        /// Regroups only when the raised property name is "Items"; every other name is ignored.
        /// </summary>
        void HandleOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Items")
                HandleLinesChanged();
        }

        /// <summary>
        /// Follows the same rule as ItemsListChanged, but for the combined Items rows; null or
        /// empty gives an empty collection. RefreshTable calls it directly after it sets Items.
        /// </summary>
        void HandleLinesChanged()
        {
            if (Items == null || Items.Count <= 0)
            {
                LinesGroups = new ObservableCollection<LinesGroup<TableViewItem>>();
            }
            else
            {
                var groups = new List<LinesGroup<TableViewItem>>();
                foreach (var group in Items.GroupBy(l => l.Section))
                {
                    if (group.Count() > 0)
                    {
                        var newGroup = new LinesGroup<TableViewItem>();
                        newGroup.AddRange(group.ToList());
                        newGroup.Heading = group.Key;
                        groups.Add(newGroup);
                    }
                }
                LinesGroups = new ObservableCollection<LinesGroup<TableViewItem>>(groups);
            }
        }

        /// <summary>
        /// A row opens a chooser only when it is a TableViewItemExtended with AllowEdit set. Every
        /// other row is ignored silently.
        /// </summary>
        private void HandleDimentionDetail(TableViewItem item)
        {
            var ext = item as TableViewItemExtended;
            if (ext == null || !ext.AllowEdit)
                return;
            var tag = item.Tag;
            // Only rows whose Tag is a list of chooser items can open a chooser. Other rows are
            // ignored.
            if (!(tag is List<ObjChooserItem> list)) return;

            // Both navigation routes share this local callback, so every pick ends up in
            // HandleObjSelected.
            void onObjSelected(ObjChooserItem obj)
            {
                HandleObjSelected(obj);
            }

            // Batch rows open the dedicated batch screen, and every other dimension uses the
            // shared object chooser. Both routes report the pick through HandleObjSelected.
            if (list != null && item.Subtitle.Contains(Constants.BatchesTitle))
            {
                // The batch screen receives the callback as an Action, while the shared chooser
                // below receives it wrapped in a Command.
                var onSelected = new Action<ObjChooserItem>(onObjSelected);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The batch screen also receives Item, after the option list and the callback.
                    _vmManager.PushNav<BatchSelectionViewModel>(list, onSelected, Item);
                });
            }
            else
            {
                if (list != null)
                {
                    // The shared chooser's items, title and command are replaced before each push,
                    // so it shows only this row's options.
                    _objChooserVm.ChooserItems = new ObservableCollection<ObjChooserItem>(list);
                    _objChooserVm.Title = item.Title;
                    _objChooserVm.ObjSelectedCommand =
                        new Command<ObjChooserItem>(onObjSelected);
                    _vmManager.PushNav<ObjectChooserViewModel>();
                }

            }
        }

        /// <summary>
        /// Writes the chosen id, and the name where one exists, into _item, which is the same
        /// object as Item. The count is the number of options for that dimension; for example,
        /// picking a colour on an item with four colours gives the subtitle "&lt;ColoursTitle&gt;
        /// (4)".
        /// </summary>
        private void HandleObjSelected(ObjChooserItem obj)
        {
            var type = string.Empty;
            var count = 0;
            var info = string.Empty;
            if (obj.TagObj is configlookupcontainer)
            {
                _item.ConfigId = ((configlookupcontainer)obj.TagObj).ConfigId;
                _item.ConfigName = ((configlookupcontainer)obj.TagObj).Name;

                type = Constants.ConfigsTitle;
                // Configs, Colours and Sizes are counted without a null check, so those lists must
                // exist when such a choice arrives. The batch and serial counts fall back to 0.
                count = _item.Configs.Count;
            }
            else if (obj.TagObj is colourlookupcontainer)
            {
                _item.InventColourId = ((colourlookupcontainer)obj.TagObj).InventColourId;
                _item.ColourName = ((colourlookupcontainer)obj.TagObj).Name;

                type = Constants.ColoursTitle;
                count = _item.Colours.Count;
            }
            else if (obj.TagObj is sizelookupcontainer)
            {
                _item.InventSizeId = ((sizelookupcontainer)obj.TagObj).InventSizeId;
                _item.SizeName = ((sizelookupcontainer)obj.TagObj).Name;

                type = Constants.SizesTitle;
                count = _item.Sizes.Count;
            }
            else if (obj.TagObj is BatchLookupContainer bh)
            {
                _item.BatchId = ((BatchLookupContainer)obj.TagObj).InventBatchId;

                type = Constants.BatchesTitle;
                count = _item.Batches?.Count ?? 0;
                // The slash in this custom format is the culture's date separator, so the text
                // shown follows the current culture.
                info = bh.ExpDate.ToString("dd/MM/yy");
            }
            else if (obj.TagObj is SerialLookupContainer)
            {
                _item.SerialId = ((SerialLookupContainer)obj.TagObj).InventSerialId;

                type = Constants.SerialsTitle;
                count = _item.Serials?.Count ?? 0;
            }

            // The type stays empty for tag types not listed above, and in that case nothing is
            // updated and the chooser stays open.
            if (!Util.IsNullOrWhiteSpace(type))
            {
                // UpdateOnhand hides this indicator on both its success and its failure path.
                ShowActivityIndicator(TranslationService.Translated("Updating onhand"));
                Task.Run(async () =>
                {
                    // UpdateOnhand never throws to this caller, so the row update below also runs
                    // after a failed query, using the on-hand lines it already had.
                    await UpdateOnhand();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // First throws if no ItemsInfo row has a subtitle starting with the
                        // dimension title. The subtitle is rewritten to "<title> (<count>)", so
                        // the prefix still matches on the next selection.
                        var row =
                                ItemsInfo.First(i => i.Subtitle.StartsWith(type));
                        // The row is edited in place, so its title shows the chosen option's
                        // title.
                        row.Title = obj.Title;
                        row.Subtitle = $"{type} ({count})";

                        if (type == Constants.BatchesTitle)
                        {
                            row.Info = info;
                        }
                        // Rebuilt by hand because UpdateOnhand wrote _onHand without going through
                        // the OnHand setter.
                        OnHandItems = new ObservableCollection<TableViewItem>(
                            TableViewConverter.GetOnhandLocationTableViewValues(_onHand));
                        // The table is refreshed first, and then PopNav closes the chooser or
                        // batch screen that was pushed.
                        RefreshTable();
                        _vmManager.PopNav();
                    });
                });
            }
        }

        /// <summary>
        /// The stopwatch time is used only in the failure log. On success the new lines are stored
        /// and the indicator is hidden.
        /// </summary>
        private async Task UpdateOnhand()
        {
            var sw = Stopwatch.StartNew();
            try
            {
                // On-hand is queried for the updated dimensions with an empty location. If the
                // query fails, _onHand keeps its previous value.
                _onHand = await _onHandBl.GetOnhandAsync(_item, new locationdimcontainer { });
                sw.Stop();
                HideActivityIndicator();
            }
            catch (Exception ex)
            {
                sw.Stop();
                HideActivityIndicator();
                ShowErrorAlert(ex.Message, "Error!");
                SOLRIFEN.Solrifen.Log(ex.Message, ex, sw.Elapsed, SOLRIFEN.Model.Enums.DeviceLogLevel.Fault, "OnhandItemViewController - UpdateOnhand()");
            }
        }

        /// <summary>
        /// A direct cast, so the swipe command must receive a TableViewItem or this throws.
        /// </summary>
        private void HandleCellSwipped(object item)
        {
            SelectedItemTable = (TableViewItem)item;
        }

        /// <summary>
        /// Looks up the latest transactions for the item id and the warehouse of the swiped on-hand
        /// line, then opens the history screen with them.
        /// </summary>
        private void HandleViewHistory(TableViewItem selectedRow)
        {
            // This is a direct cast, so a row whose Origin is not on-hand data throws here rather
            // than reaching the null check.
            var selectedOnHandContainer = (onhandcontainer)selectedRow.Origin;
            if (Item == null || selectedOnHandContainer == null)
                return;

            ShowActivityIndicator(TranslationService.Translated("Loading..."));

            Task.Run(async () =>
            {
                try
                {
                    var transactions = await _transBL
                        .RetrieveLatestTransactions(Item.ItemId, selectedOnHandContainer.InventLocationId);

                    // A null or empty result shows a warning and opens no screen.
                    if (transactions == null || transactions.Count <= 0)
                    {
                        HideActivityIndicator();
                        ShowErrorAlert(TranslationService.Translated("No transactions found."),
                           TranslationService.Translated("Warning!"));
                        return;
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideActivityIndicator();
                        // The transactions list is the history screen's only argument.
                        _vmManager.PushNav<InventoryTransactions.TransactionsViewModel>(transactions);
                    });
                }
                catch (Exception ex)
                {
                    HideActivityIndicator();

                    ShowErrorAlert(ex.Message, TranslationService.Translated("Failed!"));
                }
            });
        }

        /// <summary>Opens the swiped on-hand line in the details page: the item with that line's dimensions, at its place.</summary>
        private void HandleViewDetails(TableViewItem selectedRow)
        {
            if (!(selectedRow?.Origin is onhandcontainer line) || Item == null)
                return;
            // Works on a copy so the current screen's Item stays unchanged. Each dimension name is
            // looked up in the current item's option lists, and it is null when the list or a
            // match is missing.
            var item = itemdimcontainer.FromInventDimContainer(Item, false);
            item.ConfigId = line.InventConfigId;
            item.ConfigName = Item.Configs?.FirstOrDefault(c => c.ConfigId == line.InventConfigId)?.Name;
            item.InventColourId = line.InventColorId;
            item.ColourName = Item.Colours?.FirstOrDefault(c => c.InventColourId == line.InventColorId)?.Name;
            item.InventSizeId = line.InventSizeId;
            item.SizeName = Item.Sizes?.FirstOrDefault(c => c.InventSizeId == line.InventSizeId)?.Name;
            item.BatchId = line.InventBatchId;
            item.SerialId = line.InventSerialId;
            // The new screen's location comes from the swiped line itself.
            var location = line.ToLocationdimcontainer();

            ShowActivityIndicator(TranslationService.Translated("Loading..."));
            Task.Run(async () =>
            {
                try
                {
                    // As in UpdateOnhand, on-hand is queried with an empty location for the item
                    // carrying the line's dimensions.
                    var onhand = await _onHandBl.GetOnhandAsync(item, new locationdimcontainer());
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        HideActivityIndicator();
                        // Pushes a new details screen with the seven Init arguments in order: item
                        // rows followed by location rows, the item, the location, null production
                        // rows (which become empty), the on-hand lines, the item id as barcode,
                        // and read-only false.
                        _vmManager.PushNav<InventoryDetailsViewModel>(item.GetTableViewItemValues().Concat(location.GetTableViewLocationValues()).ToList(),
                            item, location, null, onhand, item.ItemId, false);
                    });
                }
                catch (Exception ex)
                {
                    HideActivityIndicator();
                    ShowErrorAlert(ex.Message, TranslationService.Translated("Failed!"));
                }
            });
        }

        private void RefreshTable()
        {
            // Items is the item's info rows followed by the on-hand rows. Both collections must be
            // set before this runs.
            var il = ItemsInfo.ToList();
            var ovl = OnHandItems.ToList();
            var l = new List<TableViewItem>();
            l.AddRange(il);
            l.AddRange(ovl);
            // Setting Items raises its change, and LinesGroups is then rebuilt right away by the
            // direct call below.
            Items = new ObservableCollection<TableViewItem>(l);
            HandleLinesChanged();
        }

        /// <summary>
        /// Only records an item print request and opens the quantity popup. The print itself starts
        /// when the popup is saved.
        /// </summary>
        private void HandlePrint()
        {
            var barcode = Barcode;

            PendingPrintItem = true;
            PendingPrintLocation = false;
            PendingBarcodeToPrint = barcode;

            ShowSetReportQuantityPopup();
        }

        /// <summary>
        /// Validates, then prints on a background task. The handlers attached below hide the
        /// indicator and report the result once the print's events fire.
        /// </summary>
        private void PrintBarcode(
            string reportKey,
            string barcode,
            int qty,
            PrinterObject printer)
        {
            ShowActivityIndicator(TranslationService.Translated("Printing barcode"));
            Task.Run(async () =>
            {
                // validate settings
                if (await ValidatePrintSettings(reportKey, printer, false))
                {
                    // Shown again because validation replaced the message with its own text.
                    ShowActivityIndicator(TranslationService.Translated("Printing barcode"));
                    try
                    {
                        // Each print attaches both handlers, and each handler detaches itself
                        // after its first event. If an exception stops the print before those
                        // events fire, the catch below detaches them, so the next print attaches
                        // only its own pair.
                        _printVM.PrintDataSent += HandlePrintDataSent;
                        _printVM.PrintingFinished += HandlePrintFinished;
                        // This call is awaited inside the try, so both a synchronous throw and a
                        // faulted task reach the catch.
                        await _printVM.PrintBarcodeReport(barcode, reportKey, qty, printer);
                    }
                    catch (Exception ex)
                    {
                        _printVM.PrintDataSent -= HandlePrintDataSent;
                        _printVM.PrintingFinished -= HandlePrintFinished;
                        // The blank string is passed in place of a visible message when the
                        // indicator is hidden after a failure.
                        HideActivityIndicator(false, "              ");
                        SOLRIFEN.Solrifen.Log(ex.Message, ex, default(TimeSpan), SOLRIFEN.Model.Enums.DeviceLogLevel.Fault, "_printVM.PrintBarcodeReport");
                        ShowErrorAlert(
                            $"{TranslationService.Translated("An error occured while trying to print barcode")}{Environment.NewLine}{ex.Message}",
                            "Error!");
                    }
                }
                else
                {
                    HideActivityIndicator();
                }
            });
        }

        /// <summary>
        /// Mirrors PrintBarcode, except that it prints the batch report and passes the batch id
        /// with the barcode.
        /// </summary>
        private void PrintBatchBarcode(
            string reportKey,
            string barcode,
            string batchId,
            int qty,
            PrinterObject printer)
        {
            ShowActivityIndicator(TranslationService.Translated("Printing batch"));
            Task.Run(async () =>
            {
                // validate settings
                if (await ValidatePrintSettings(reportKey, printer, false))
                {
                    ShowActivityIndicator(TranslationService.Translated("Printing batch"));
                    try
                    {
                        _printVM.PrintDataSent += HandlePrintDataSent;
                        _printVM.PrintingFinished += HandlePrintFinished;
                        await _printVM.PrintReceivingBatchReport(barcode, batchId, reportKey, qty, printer);
                    }
                    catch (Exception ex)
                    {
                        _printVM.PrintDataSent -= HandlePrintDataSent;
                        _printVM.PrintingFinished -= HandlePrintFinished;
                        HideActivityIndicator(false, "              ");
                        // This log entry is written with an empty context string.
                        SOLRIFEN.Solrifen.Log(ex.Message, ex, default(TimeSpan), SOLRIFEN.Model.Enums.DeviceLogLevel.Fault, "");
                        ShowErrorAlert($"{TranslationService.Translated("An error occured while trying to print batch")}{Environment.NewLine}{ex.Message}",
                           "Error!");
                    }
                }
                else
                {
                    HideActivityIndicator();
                }
            });
        }

        /// <summary>
        /// A direct cast, so the row's Origin must be an on-hand line or this throws. Like
        /// HandlePrint, it only records the request and opens the popup.
        /// </summary>
        private void HandlePrintlocation(TableViewItem tvi)
        {
            var location = (onhandcontainer)tvi.Origin;
            // The WMS location id is printed when it is present. Otherwise the warehouse id is
            // used.
            var barcode = !Util.IsNullOrWhiteSpace(location.WMSLocationId) ? location.WMSLocationId : location.InventLocationId;

            PendingPrintItem = false;
            PendingPrintLocation = true;
            PendingBarcodeToPrint = barcode;

            ShowSetReportQuantityPopup();
        }

        /// <summary>
        /// Passes the print's success flag on to the indicator, then detaches itself so that it
        /// runs once per print.
        /// </summary>
        void HandlePrintDataSent(string message, bool success)
        {
            HideActivityIndicator(success, "              ");
            _printVM.PrintDataSent -= HandlePrintDataSent;
        }

        /// <summary>
        /// A failed print shows its message, translated, as an error alert. The handler then
        /// detaches itself and hides the indicator.
        /// </summary>
        void HandlePrintFinished(string message, bool success)
        {
            if (!success)
                ShowErrorAlert(
                    TranslationService.Translated(message),
                   "Error!");
            _printVM.PrintingFinished -= HandlePrintFinished;
            HideActivityIndicator();
        }

        /// <summary>
        /// Validates the settings.
        /// </summary>
        /// <param name="reportKey"></param>
        /// <param name="printer"></param>
        /// <param name="hideHud"></param>
        /// <returns></returns>
        async Task<bool> ValidatePrintSettings(string reportKey, PrinterObject printer, bool hideHud = true)
        {
            // The indicator stays visible after a successful validation when hideHud is false,
            // which is how the print methods call it. A failed validation hides it in the caller's
            // else branch.
            ShowActivityIndicator(TranslationService.Translated("Validating print settings"));
            // Each failed check sets this to false and moves on without returning early, so every
            // problem is reported.
            var ret = true;
            // A null printer passes validation only if a default printer setting exists. A blank
            // reportKey always fails, and both alerts can show together.
            if (printer == null)
            {
                // The default printer setting is looked up only when no printer was passed in.
                var setting = await _setVM.GetSettingsAsync(SettingsKey.DefaultPrinter);
                if (setting == null)
                {
                    ret = false;
                    ShowErrorAlert(TranslationService.Translated("No default printer set"), "Error!");
                }
            }
            if (Util.IsNullOrWhiteSpace(reportKey))
            {
                ret = false;
                ShowErrorAlert(TranslationService.Translated("No report set"), "Error!");
            }

            if (hideHud)
                HideActivityIndicator();

            return ret;
        }

        /// <summary>
        /// Only makes the popup visible. The pending state has already been set by the caller.
        /// </summary>
        void ShowSetReportQuantityPopup()
        {
            SetReportQuantityIsVisible = true;
        }

        void HandleCancelSetReportQuantity()
        {
            // This resets all pending print state and closes the popup. The save path calls it
            // too, after copying what it needs.
            ReportQty = 1;
            PendingPrintItem = false;
            PendingPrintLocation = false;
            PendingBarcodeToPrint = null;
            SetReportQuantityIsVisible = false;
        }

        /// <summary>
        /// Saves a changed printer preference, checks that there is a barcode, resolves the
        /// printer, chooses the report by the pending kind, closes the popup and starts the print.
        /// For example, with two available printers and PrinterIndex 1 the second printer is used;
        /// with PrinterIndex 2 the printer is null.
        /// </summary>
        void HandleSaveSetReportQuantity()
        {
            if (PreferredPrinterIndex != PrinterIndex)
            {
                // The preference is saved only when the chosen printer differs from the one loaded
                // in Init, and the save runs in the background, so printing continues without
                // waiting for it.
                Task.Run(async () => await _ppvm.SavePreferredPrinter(CurrentPrintingPreferenceKey, PrinterIndex));
            }

            // An empty pending barcode, for example a Barcode passed as null in Init, ends the
            // request here and closes the popup.
            if (Util.IsNullOrWhiteSpace(PendingBarcodeToPrint))
            {
                HandleCancelSetReportQuantity();
                ShowErrorAlert(TranslationService.Translated("Nothing to print."),
                   TranslationService.Translated("Failed!"));
                return;
            }

            // PrinterIndex can point past PrintersAvailable, for example index 0 when only the "No
            // Printers" entry is listed. In that case the printer is null, and
            // ValidatePrintSettings then requires a default printer setting.
            var selectedPrinter = PrinterIndex >= 0 && PrintersAvailable?.Count > PrinterIndex
                ? PrintersAvailable[PrinterIndex]
                : null;
            // The quantity is read before HandleCancelSetReportQuantity runs, because that call
            // resets ReportQty to 1.
            var qty = ReportQty;

            if (PendingPrintItem)
            {
                // An item that has a batch selected prints a batch label that carries the batch
                // id. Without a batch it prints a plain item label.
                if (!Util.IsNullOrWhiteSpace(Item?.BatchId))
                {
                    var reportKey = "logisticsBatchLabel";
                    // The pending barcode is copied to a local first, because
                    // HandleCancelSetReportQuantity clears PendingBarcodeToPrint before the print
                    // call reads it.
                    var barcode = PendingBarcodeToPrint;
                    HandleCancelSetReportQuantity();
                    PrintBatchBarcode(reportKey, barcode, Item.BatchId, qty, selectedPrinter);
                }
                else
                {
                    var reportKey = "logisticsItemLabel";
                    var barcode = PendingBarcodeToPrint;
                    HandleCancelSetReportQuantity();
                    PrintBarcode(reportKey, barcode, qty, selectedPrinter);
                }
            }
            else if (PendingPrintLocation)
            {
                // Location labels always go through the plain barcode print, whatever batch Item
                // carries.
                var reportKey = "logisticsLocationLabel";
                var barcode = PendingBarcodeToPrint;
                HandleCancelSetReportQuantity();
                PrintBarcode(reportKey, barcode, qty, selectedPrinter);
            }
            else
            {
                // Neither pending flag is set here, so the popup closes with a failure alert.
                HandleCancelSetReportQuantity();
                ShowErrorAlert(TranslationService.Translated("Nothing to print."),
                   TranslationService.Translated("Failed!"));
            }
        }
    }
}
