using System.Threading.Tasks;
using PortableTools.MVVMHelpers.Services;
using SOLRIFEN.Tools;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.ViewModels.Common;

namespace XF.QuickCount.ViewModels.Count
{
    /// <summary>
    /// Counting by item (CountItemView): scan the item, then its location (or skip to its default
    /// location, or pick one of its on-hand lines), then count the line.
    /// </summary>
    public class CountItemViewModel : CountViewModelBase
    {
        public CountItemViewModel(IViewModelManager vmManager, CountBusinessLogic countBl, WmsLocationBusinessLogic wmsBl,
            PrintingPreferencesBusinessLogic printingPrefsBl) : base(vmManager, countBl, wmsBl, printingPrefsBl)
        {
        }

        protected override string NextScanHint => (Item != null && Location == null ? "Scan location" : "Scan item").Translated();

        protected override bool SkipAllowed => true;

        protected override void HandleScan(string barcode)
        {
            if (Item != null && Location == null)
            {
                if (!WMSLocationLocatorChooserViewModel.Offer(VmManager, WmsBl, barcode, location => Run(() => SetLocation(location))))
                    Run(async () => SetLocation(await CountBl.ScanBarcodeItemLocations(false, barcode, Item, OnHand)));
                return;
            }

            Run(async () =>
            {
                var item = await CountBl.ScanBarcodeItemAsync(barcode, null, null);
                var onhand = await CountBl.GetItemOnHandContainer(item, null);
                Reset();
                Item = item;
                OnHand = onhand;
                // Quick counting keeps the location of its session, for an item whose dimensions are valid.
                if (Location != null)
                    SetLocation(item.DimValid ? Location : throw new Exceptions.ItemDimNotValidException("Item contains invalid dimensions"));
            });
        }

        /// <summary>The item stays for counting it at its next location.</summary>
        protected override async Task AfterCount()
        {
            OnHand = await CountBl.GetItemOnHandContainer(Item, null);
            Location = null;
            Selected = null;
        }
    }
}
