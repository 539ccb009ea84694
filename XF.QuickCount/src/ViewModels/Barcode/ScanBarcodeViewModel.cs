using System;
using System.Windows.Input;
using PortableTools.MVVMHelpers;
using PortableTools.MVVMHelpers.Services;
using SOLRIFEN.Tools;
using Xamarin.Forms;

namespace XF.QuickCount.ViewModels.Barcode
{
    /// <summary>
    /// View model of the camera page (ScanBarcodeView): the page runs BarcodeScannedCommand with the
    /// decoded text; the page closes and the barcode goes to the page that opened it.
    /// </summary>
    public class ScanBarcodeViewModel : BaseViewModel
    {
        private readonly IViewModelManager _vmManager;
        private Action<string> _onScanned;

        public ScanBarcodeViewModel(IViewModelManager vmManager)
        {
            _vmManager = vmManager;
            BarcodeScannedCommand = new Command<string>(HandleBarcodeScanned);
        }

        public ICommand BarcodeScannedCommand { get; }

        /// <summary>args[0]: Action&lt;string&gt; that gets the barcode.</summary>
        public override void Init(params object[] args)
        {
            base.Init(args);
            _onScanned = args.Length > 0 ? args[0] as Action<string> : null;
            Title = "Scan barcode".Translated();
        }

        private void HandleBarcodeScanned(string barcode)
        {
            // Only the first read counts; the camera keeps decoding until the page is gone.
            var onScanned = _onScanned;
            if (onScanned == null || string.IsNullOrWhiteSpace(barcode))
                return;
            _onScanned = null;
            _vmManager.PopNav();
            onScanned(barcode);
        }
    }
}
