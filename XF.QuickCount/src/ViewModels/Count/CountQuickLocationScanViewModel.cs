/*
 * Starts a quick-counting session. A barcode goes first to the locator chooser and otherwise is
 * resolved to a location. That location, or null from SkipCommand, is passed as the navigation
 * argument to CountQuickViewModel, which keeps it as the session location for every item it
 * counts.
 */
using System.Windows.Input;
using PortableTools.MVVMHelpers.Services;
using SOLRIFEN.Tools;
using Xamarin.Forms;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.ViewModels.Common;

namespace XF.QuickCount.ViewModels.Count
{
    /// <summary>
    /// First page of quick counting (CountQuickLocationScanView): scan the location to count at, or skip.
    /// </summary>
    public class CountQuickLocationScanViewModel : ScanViewModel
    {
        private readonly ItemScanningBusinessLogic _itemScanningBl;
        private readonly WmsLocationBusinessLogic _wmsBl;

        public CountQuickLocationScanViewModel(IViewModelManager vmManager, ItemScanningBusinessLogic itemScanningBl, WmsLocationBusinessLogic wmsBl)
            : base(vmManager)
        {
            _itemScanningBl = itemScanningBl;
            _wmsBl = wmsBl;
            Placeholder = "Scan location".Translated();
            ScanByKeyboardCommand = new Command(HandleScan);
            SkipCommand = new Command(() => StartCounting(null));
        }

        public ICommand ScanByKeyboardCommand { get; }

        public ICommand SkipCommand { get; }

        protected override ICommand ScanCommand => ScanByKeyboardCommand;

        private void HandleScan()
        {
            var barcode = TakeBarcode();
            // An empty barcode is ignored. A barcode that Offer takes is left to its callback,
            // which starts counting with the location passed to it.
            if (string.IsNullOrEmpty(barcode) || WMSLocationLocatorChooserViewModel.Offer(VmManager, _wmsBl, barcode, StartCounting))
                return;
            Run(async () =>
            {
                var location = await _itemScanningBl.GetLocationAsync(barcode);
                // Navigation is posted to the main thread because this lambda continues after an
                // await inside Run.
                Device.BeginInvokeOnMainThread(() => StartCounting(location));
            });
        }

        /// <summary>
        /// A null location, from skipping, makes quick counting take each item's location as
        /// counting by item does.
        /// </summary>
        private void StartCounting(locationdimcontainer location) => VmManager.PushNav<CountQuickViewModel>(location);
    }
}
