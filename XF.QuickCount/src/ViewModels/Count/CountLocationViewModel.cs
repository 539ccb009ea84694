/*
 * Drives counting by location. While no location is set, a scan goes first to the locator chooser
 * and otherwise is looked up as a location; LoadLocation then replaces the page state with that
 * location and its on-hand lines. Once a location is set, each scan looks up an item and picks its
 * line among those lines. LineSetsLocation is false, so picking a line never replaces the scanned
 * location. After a count the lines are reloaded and only the item and line are cleared.
 */
using System.Threading.Tasks;
using PortableTools.MVVMHelpers.Services;
using SOLRIFEN.Tools;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ViewModels.Common;

namespace XF.QuickCount.ViewModels.Count
{
    /// <summary>
    /// Counting by location (CountLocationView): scan the location, then scan an item (or pick one of
    /// the location's on-hand lines), then count the line.
    /// </summary>
    public class CountLocationViewModel : CountViewModelBase
    {
        public CountLocationViewModel(IViewModelManager vmManager, CountBusinessLogic countBl, WmsLocationBusinessLogic wmsBl,
            PrintingPreferencesBusinessLogic printingPrefsBl) : base(vmManager, countBl, wmsBl, printingPrefsBl)
        {
        }

        protected override string NextScanHint => (Location == null ? "Scan location" : "Scan item").Translated();

        protected override bool LineSetsLocation => false;

        protected override void HandleScan(string barcode)
        {
            if (Location == null)
            {
                // When Offer returns false, the barcode is resolved here as a location. When it
                // returns true, the callback given to Offer loads any location passed to it, also
                // through Run.
                if (!WMSLocationLocatorChooserViewModel.Offer(VmManager, WmsBl, barcode, location => Run(() => LoadLocation(location))))
                    Run(async () => await LoadLocation(await CountBl.ScanBarcodeLocationAsync(barcode, null, null)));
                return;
            }

            Run(async () =>
            {
                // Item is set before the line is picked, and the pick is made from the location's
                // current on-hand list.
                Item = await CountBl.ScanBarcodeLocationItems(barcode);
                Selected = CountBl.SelectLocationOnHandContainer(Item, Location, OnHand);
            });
        }

        private async Task LoadLocation(locationdimcontainer location)
        {
            var onhand = await CountBl.GetLocationOnHandContainer(null, location);
            // The lines are fetched before Reset, so a failing fetch leaves the previous state in
            // place. After that, the new location and its lines replace everything at once.
            Reset();
            Location = location;
            OnHand = onhand;
        }

        /// <summary>The location stays for counting its next item.</summary>
        protected override async Task AfterCount()
        {
            // The list is fetched again so that it shows the line just counted.
            OnHand = await CountBl.GetLocationOnHandContainer(null, Location);
            Item = null;
            Selected = null;
        }
    }
}
