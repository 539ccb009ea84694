using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PortableTools.MVVMHelpers.Services;
using Xamarin.Forms;
using XF.QuickCount.BusinessLogic;
using XF.QuickCount.Model.Constants;
using XF.QuickCount.Model.DataModels;
using XF.QuickCount.Model.Table;

namespace XF.QuickCount.ViewModels.Common
{
    /// <summary>
    /// Chooser of a WMS location (WMSLocationLocatorChooserView) among the synced WMS locations, or
    /// among those given; a scanned or typed barcode narrows the list and picks an exact match.
    /// </summary>
    public class WMSLocationLocatorChooserViewModel : ScanViewModel
    {
        private readonly WmsLocationBusinessLogic _wmsBl;
        private List<locationdimcontainer> _all = new List<locationdimcontainer>();
        private Action<locationdimcontainer> _onSelected;
        private ObservableCollection<TableViewItem> _locations;

        public WMSLocationLocatorChooserViewModel(IViewModelManager vmManager, WmsLocationBusinessLogic wmsBl) : base(vmManager)
        {
            _wmsBl = wmsBl;
            ScanItemByKeyboardCommand = new Command(HandleScan);
            LocationSelectedCommand = new Command<TableViewItem>(row => Select(row?.Origin as locationdimcontainer));
        }

        /// <summary>
        /// A barcode that names the same WMS location in several warehouses opens the chooser with them;
        /// false when the barcode is not such a one.
        /// </summary>
        public static bool Offer(IViewModelManager vmManager, WmsLocationBusinessLogic wmsBl, string barcode, Action<locationdimcontainer> chosen)
        {
            var matches = wmsBl.MatchLocationsByWMSLocationId(barcode);
            if (matches.Count < 2)
                return false;
            vmManager.PushNav<WMSLocationLocatorChooserViewModel>(chosen, matches);
            return true;
        }

        public ObservableCollection<TableViewItem> Locations
        {
            get => _locations;
            set { _locations = value; OnPropertyChanged(); }
        }

        public ICommand ScanItemByKeyboardCommand { get; }

        public ICommand LocationSelectedCommand { get; }

        protected override ICommand ScanCommand => ScanItemByKeyboardCommand;

        /// <summary>args[0]: Action&lt;locationdimcontainer&gt; that gets the choice; args[1]: the locations (default: all synced).</summary>
        public override void Init(params object[] args)
        {
            base.Init(args);
            _onSelected = args.Length > 0 ? args[0] as Action<locationdimcontainer> : null;
            _all = (args.Length > 1 ? args[1] as List<locationdimcontainer> : null) ?? _wmsBl.WMSLocations ?? new List<locationdimcontainer>();
            Show(_all);
        }

        private void Show(IEnumerable<locationdimcontainer> locations)
        {
            Locations = new ObservableCollection<TableViewItem>(locations.Select(l =>
                new TableViewItem(l.WMSLocationId, l.DisplayComposedLocation, Constants.Icon_Inventory_WmsLocation, l, null, Constants.LocationSectionName)));
        }

        private void HandleScan()
        {
            var barcode = Barcode?.Trim();
            if (string.IsNullOrEmpty(barcode))
            {
                Show(_all);
                return;
            }
            var found = _all.Where(l => l.WMSLocationId?.IndexOf(barcode, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            var exact = found.Where(l => string.Equals(l.WMSLocationId, barcode, StringComparison.OrdinalIgnoreCase)).ToList();
            if (exact.Count == 1)
                Select(exact[0]);
            else if (found.Count > 0)
                Show(found);
            else
                // Not among the synced locations: the service resolves the barcode.
                Run(async () =>
                {
                    var location = await _wmsBl.GetLocation(barcode);
                    Device.BeginInvokeOnMainThread(() => Select(location));
                });
        }

        private void Select(locationdimcontainer location)
        {
            if (location == null)
                return;
            var onSelected = _onSelected;
            VmManager.PopNav();
            onSelected?.Invoke(location);
        }
    }
}
