/*
 * Collects the batch numbers of one line and returns them to the page that opened it. Init takes
 * the item, the batches so far and a done callback. OnActivate reloads the item's batches, and
 * each scan must match one of them. Create makes a new batch through the business logic, reloads
 * the batches, waits for the printing preferences and then opens a print popup. The popup's save
 * runs HandlePrint. OK, Ignore and Cancel close the page, and only OK and Ignore call the done
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Model.Print;
using PortableTools.MVVMHelpers.Services;
using RalmeRex.Printers.BusinessLogic;
using SOLRIFEN.Tools;
using Xamarin.Forms;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.Model.DataModels;

namespace XF.QuickCount.ViewModels.Common
{
    /// <summary>
    /// Batch numbers of a line (SetBatchNumbersView): scanned batches of the item are listed; Create
    /// makes the typed batch for the item and offers to print its label. OK hands the list to the
    /// caller, Ignore hands it nothing, Cancel just closes.
    /// </summary>
    public class SetBatchNumbersViewModel : ScanViewModel
    {
        /// <summary>
        /// This report name is passed to the print call for every batch label.
        /// </summary>
        private const string BatchLabelReport = "logisticsBatchLabel";
        private readonly ItemScanningBusinessLogic _itemScanningBl;
        private readonly PrintingPreferencesBusinessLogic _printingPrefsBl;
        private readonly PrintBusinessLogic _printBl;
        private itemdimcontainer _item;
        private Action<List<string>> _done;
        private bool _enableIgnore;
        private bool _setReportQuantityIsVisible;
        private List<string> _printers;
        private string _printerName;
        private int _reportQty = 1;
        /// <summary>
        /// Remembered when the popup opens, so HandlePrint saves a new preference only when the
        /// user picked a different printer.
        /// </summary>
        private int _preferredPrinterIndex;
        private string _batchToPrint;

        public SetBatchNumbersViewModel(IViewModelManager vmManager, ItemScanningBusinessLogic itemScanningBl,
            PrintingPreferencesBusinessLogic printingPrefsBl, PrintBusinessLogic printBl) : base(vmManager)
        {
            _itemScanningBl = itemScanningBl;
            _printingPrefsBl = printingPrefsBl;
            _printBl = printBl;
            Placeholder = "Scan batch number".Translated();
            BatchNumbers = new ObservableCollection<string>();
            // BatchNumbersCountText has no setter of its own, so every add to the list must raise
            // it here.
            BatchNumbers.CollectionChanged += (s, e) => OnPropertyChanged(nameof(BatchNumbersCountText));
            ScanByKeyboardCommand = new Command(HandleScan);
            CreateCommand = new Command(HandleCreate);
            // OK hands over a copy of the list. Ignore passes null, and Cancel pops without
            // calling the callback.
            OkCommand = new Command(() => Close(BatchNumbers.ToList()));
            IgnoreCommand = new Command(() => Close(null));
            CancelCommand = new Command(() => VmManager.PopNav());
            SaveSetReportQtyCommand = new Command(HandlePrint);
            CancelSetReportQtyCommand = new Command(() => SetReportQuantityIsVisible = false);
        }

        #region Bound properties and commands

        public ObservableCollection<string> BatchNumbers { get; }

        /// <summary>
        /// With three batches this reads "3 batch numbers", in translation.
        /// </summary>
        public string BatchNumbersCountText => $"{BatchNumbers.Count} {"batch numbers".Translated()}";

        public string OkActionText => "OK".Translated();

        public bool EnableIgnore
        {
            get => _enableIgnore;
            set { _enableIgnore = value; OnPropertyChanged(); }
        }

        public bool SetReportQuantityIsVisible
        {
            get => _setReportQuantityIsVisible;
            set { _setReportQuantityIsVisible = value; OnPropertyChanged(); }
        }

        public List<string> Printers
        {
            get => _printers;
            set { _printers = value; OnPropertyChanged(); }
        }

        public string PrinterName
        {
            get => _printerName;
            set { _printerName = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Has no change notification. ShowPrintPopup sets it before showing the popup, and
        /// HandlePrint reads it.
        /// </summary>
        public int PrinterIndex { get; set; }

        public int ReportQty
        {
            get => _reportQty;
            set { _reportQty = value; OnPropertyChanged(); }
        }

        public ICommand ScanByKeyboardCommand { get; }
        public ICommand CreateCommand { get; }
        public ICommand OkCommand { get; }
        public ICommand IgnoreCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand SaveSetReportQtyCommand { get; }
        public ICommand CancelSetReportQtyCommand { get; }

        /// <summary>
        /// A confirmed entry or a hardware or camera scan all reach HandleScan through this.
        /// </summary>
        protected override ICommand ScanCommand => ScanByKeyboardCommand;

        #endregion

        /// <summary>args: itemdimcontainer item, List&lt;string&gt; batches so far, Action&lt;List&lt;string&gt;&gt; done, bool ignore allowed.</summary>
        public override void Init(params object[] args)
        {
            base.Init(args);
            // args[0] is cast directly, so a missing or wrong first argument throws. The other
            // arguments are optional.
            _item = (itemdimcontainer)args[0];
            if (args.Length > 1 && args[1] is List<string> batches)
                batches.ForEach(BatchNumbers.Add);
            _done = args.Length > 2 ? args[2] as Action<List<string>> : null;
            // Ignore is offered only when the fourth argument is a bool that is true.
            EnableIgnore = args.Length > 3 && args[3] is bool ignore && ignore;
        }

        public override void OnActivate()
        {
            base.OnActivate();
            // Runs behind the loading box each time the page comes on top. HandleScan then checks
            // scans against _item.Batches.
            Run(() => _itemScanningBl.GetItemBatches(_item));
        }

        /// <summary>A scanned batch must be one of the item's batches.</summary>
        private void HandleScan()
        {
            var batch = TakeBarcode();
            if (string.IsNullOrEmpty(batch))
                return;
            // The match ignores case. While Batches is still null, every scan is reported as
            // unknown.
            if (!(_item.Batches?.Any(b => string.Equals(b.InventBatchId, batch, StringComparison.OrdinalIgnoreCase)) ?? false))
                ShowErrorAlert($"{"Unknown batch number:".Translated()} {batch}", "Error".Translated());
            else if (!BatchNumbers.Contains(batch))
                BatchNumbers.Add(batch);
            // Readies the entry for the next scan after both an error and an add.
            ScanningReady = true;
        }

        private void HandleCreate()
        {
            var batch = TakeBarcode();
            // An empty entry shows an error and starts no service work.
            if (string.IsNullOrEmpty(batch))
            {
                ShowErrorAlert("Enter the batch number to create".Translated(), "Error".Translated());
                return;
            }
            Run(async () =>
            {
                // The date argument is passed as default(DateTime). A blank result counts as
                // failure, and the exception ends the work, so Run's error box shows its message.
                var created = await _itemScanningBl.CreateBatch(_item, batch, default(DateTime));
                if (string.IsNullOrWhiteSpace(created))
                    throw new InvalidOperationException($"{"Could not create batch".Translated()} {batch}");
                // Reloading lets a later scan of the new batch pass the check in HandleScan.
                await _itemScanningBl.GetItemBatches(_item);
                // Starts the printer setup if it has never started, then always awaits it, so
                // PrintersAvailable is filled before the popup reads it.
                if (_printingPrefsBl.InitializationTask == null)
                    await _printingPrefsBl.StartInitializationTask(false);
                await _printingPrefsBl.InitializationTask;
                // The work runs off the screen's thread, so the bound list and the popup are
                // changed back on it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!BatchNumbers.Contains(created))
                        BatchNumbers.Add(created);
                    ShowPrintPopup(created);
                });
            }, "Creating batch".Translated());
        }

        /// <summary>Offers the label of the new batch on the preferred label printer.</summary>
        private void ShowPrintPopup(string batch)
        {
            var available = _printingPrefsBl.PrintersAvailable;
            // With no printers the list holds one placeholder entry, so Printers[PrinterIndex]
            // below, at index 0, has an element to read.
            Printers = available?.Count > 0 ? available.Select(p => p.Name).ToList() : new List<string> { "No Printers".Translated() };
            // The saved preference is looked up only when real printers exist.
            _preferredPrinterIndex = available?.Count > 0 ? _printingPrefsBl.GetPreferredPrinterFromPreferenceIndex(PrintingPreferenceKey.ItemLabel) : 0;
            PrinterIndex = _preferredPrinterIndex;
            PrinterName = Printers[PrinterIndex];
            ReportQty = 1;
            _batchToPrint = batch;
            SetReportQuantityIsVisible = true;
        }

        private void HandlePrint()
        {
            // The popup closes first. The index, quantity and batch are copied now, so the
            // background work uses the values chosen at this moment.
            SetReportQuantityIsVisible = false;
            var index = PrinterIndex;
            var qty = ReportQty;
            var batch = _batchToPrint;
            Run(async () =>
            {
                if (index != _preferredPrinterIndex)
                    await _printingPrefsBl.SavePreferredPrinter(PrintingPreferenceKey.ItemLabel, index);
                var available = _printingPrefsBl.PrintersAvailable;
                // An index outside the available list sends a null printer to the print call.
                var printer = index >= 0 && available?.Count > index ? available[index] : null;
                await _printBl.PrintReceivingBatchReport(_item.ItemId, batch, BatchLabelReport, qty, printer);
            }, "Printing batch".Translated());
        }

        private void Close(List<string> batches)
        {
            // The page is popped first, so the callback runs with this page already gone.
            VmManager.PopNav();
            _done?.Invoke(batches);
        }
    }
}
