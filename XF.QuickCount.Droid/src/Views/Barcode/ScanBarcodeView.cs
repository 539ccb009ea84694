using Xamarin.Forms;
using XF.QuickCount.ViewModels.Barcode;
using ZXing.Net.Mobile.Forms;

namespace XF.QuickCount.Views.Barcode
{
    /// <summary>
    /// The camera page: scans from its creation until it disappears and hands each decoded barcode to its view model's
    /// BarcodeScannedCommand (ScanBarcodeViewModel).
    /// </summary>
    public class ScanBarcodeView : ContentPage
    {
        private readonly ZXingScannerView _scanner = new ZXingScannerView { VerticalOptions = LayoutOptions.FillAndExpand };

        public ScanBarcodeView()
        {
            this.SetBinding(TitleProperty, "Title");
            Content = _scanner;
            _scanner.OnScanResult += result => (BindingContext as ScanBarcodeViewModel)?.BarcodeScannedCommand.Execute(result.Text);
            _scanner.IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            _scanner.IsScanning = false;
            base.OnDisappearing();
        }
    }
}
