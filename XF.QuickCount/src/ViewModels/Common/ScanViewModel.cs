using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using BarcodeScanner.Abstractions;
using PortableTools.MVVMHelpers;
using PortableTools.MVVMHelpers.Services;
using Shell.PCL.Components;
using Shell.PCL.Factories;
using SOLRIFEN.Tools;
using Xamarin.Forms;
using XF.QuickCount.ViewModels.Barcode;

namespace XF.QuickCount.ViewModels.Common
{
    /// <summary>
    /// Base of the pages with a barcode entry. A barcode read by the hardware scanner (while the page is
    /// on top) or by the camera page is put in the entry and handled as if typed and confirmed.
    /// </summary>
    public abstract class ScanViewModel : BaseViewModel
    {
        private string _barcode;
        private string _placeholder;
        private bool _scanningReady;
        private bool _scanEnabled = true;
        private IBarcodeScanner _scanner;

        protected ScanViewModel(IViewModelManager vmManager)
        {
            VmManager = vmManager;
            CameraScanCommand = new Command(() => VmManager.PushNav<ScanBarcodeViewModel>(new Action<string>(OnBarcodeScanned)));
        }

        protected IViewModelManager VmManager { get; }

        /// <summary>The command the page runs when its entry is confirmed.</summary>
        protected abstract ICommand ScanCommand { get; }

        public string Barcode
        {
            get => _barcode;
            set { _barcode = value; OnPropertyChanged(); }
        }

        public string Placeholder
        {
            get => _placeholder;
            set { _placeholder = value; OnPropertyChanged(); }
        }

        public bool ScanningReady
        {
            get => _scanningReady;
            set { _scanningReady = value; OnPropertyChanged(); }
        }

        public bool ScanEnabled
        {
            get => _scanEnabled;
            set { _scanEnabled = value; OnPropertyChanged(); }
        }

        public ICommand CameraScanCommand { get; }

        public override void OnActivate()
        {
            base.OnActivate();
            ScanningReady = true;
            if (_scanner != null)
                return;
            // Scanners raise BarcodeScanned only while open; the platform feeds the one the factory returns.
            _scanner = ComponentsContainer.Context.Resolve<IBarcodeFactory>().CreateBarcodeScanner();
            _scanner.BarcodeScanned += HandleHardwareScan;
            _scanner.OpenScanner();
        }

        private void HandleHardwareScan(object sender, string barcode)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var pages = ScreenPages();
                if (pages.LastOrDefault()?.BindingContext == this)
                {
                    if (ScanEnabled) // not while the last scan is being handled
                        OnBarcodeScanned(barcode);
                }
                else if (!pages.Any(p => p.BindingContext == this))
                    _scanner.BarcodeScanned -= HandleHardwareScan; // the page was closed
            });
        }

        protected void OnBarcodeScanned(string barcode)
        {
            Barcode = barcode;
            if (ScanCommand?.CanExecute(null) == true)
                ScanCommand.Execute(null);
        }

        /// <summary>The pages of the navigation on screen (the side menu's detail), the top one last.</summary>
        private static List<Page> ScreenPages()
        {
            var page = Application.Current?.MainPage;
            while (page is FlyoutPage flyout)
                page = flyout.Detail;
            return page == null ? new List<Page>() : page.Navigation.NavigationStack.Concat(page.Navigation.ModalStack).ToList();
        }

        /// <summary>
        /// Runs the (service) work off the screen's thread behind the loading box. Then the loading box
        /// goes, an error is shown, the view is refreshed and the entry is ready for the next scan.
        /// </summary>
        protected async void Run(Func<Task> work, string message = null)
        {
            ScanEnabled = false;
            ShowLoadingIndicator(message ?? "Loading...".Translated());
            string error = null;
            try
            {
                await Task.Run(work);
            }
            catch (Exception e)
            {
                error = ((e as AggregateException)?.InnerException ?? e).Message;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                HideLoadingIndicator(error == null, error);
                ScanEnabled = true;
                UpdateView();
                ScanningReady = true;
            });
        }

        protected void Run(Action work, string message = null) => Run(() => { work(); return Task.CompletedTask; }, message);

        /// <summary>Sets the bound properties from the page's state (on the screen's thread).</summary>
        protected virtual void UpdateView()
        {
        }

        /// <summary>The entry's text, trimmed; the entry is emptied for the next scan.</summary>
        protected string TakeBarcode()
        {
            var barcode = Barcode?.Trim();
            Barcode = string.Empty;
            return barcode;
        }
    }
}
