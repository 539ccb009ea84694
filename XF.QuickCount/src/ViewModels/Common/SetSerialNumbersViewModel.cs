/*
 * Collects the unique serial numbers of one line and returns them to the page that opened it. Init
 * sets the title and any serials so far, stores the done callback and decides whether Ignore is
 * offered. Each scan, typed or hardware or camera, goes through HandleScan, and the OK label shows
 * the running count. OK passes a copy of the list, and Ignore passes null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PortableTools.MVVMHelpers.Services;
using SOLRIFEN.Tools;
using Xamarin.Forms;

namespace XF.QuickCount.ViewModels.Common
{
    /// <summary>
    /// Serial numbers of a line (SetSerialNumbersView): each scanned serial is listed once; OK hands the
    /// list to the caller, Ignore hands it nothing.
    /// </summary>
    public class SetSerialNumbersViewModel : ScanViewModel
    {
        private Action<List<string>> _done;
        private bool _enableIgnore;

        public SetSerialNumbersViewModel(IViewModelManager vmManager) : base(vmManager)
        {
            Placeholder = "Scan serial number".Translated();
            SerialNumbers = new ObservableCollection<string>();
            // OkActionText is computed from the count, so each change to the list must raise it,
            // for example "OK (2)".
            SerialNumbers.CollectionChanged += (s, e) => OnPropertyChanged(nameof(OkActionText));
            ScanByKeyboardCommand = new Command(HandleScan);
            OkCommand = new Command(() => Close(SerialNumbers.ToList()));
            IgnoreCommand = new Command(() => Close(null));
        }

        public ObservableCollection<string> SerialNumbers { get; }

        public string OkActionText => $"{"OK".Translated()} ({SerialNumbers.Count})";

        public bool EnableIgnore
        {
            get => _enableIgnore;
            set { _enableIgnore = value; OnPropertyChanged(); }
        }

        public ICommand ScanByKeyboardCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand IgnoreCommand { get; }

        protected override ICommand ScanCommand => ScanByKeyboardCommand;

        /// <summary>args: string title, List&lt;string&gt; serials so far, Action&lt;List&lt;string&gt;&gt; done, bool ignore allowed.</summary>
        public override void Init(params object[] args)
        {
            base.Init(args);
            // A missing or non-string first argument leaves the title null.
            Title = args.Length > 0 ? args[0] as string : null;
            // Earlier serials are copied in as given, and this step does not check them for
            // duplicates.
            if (args.Length > 1 && args[1] is List<string> serials)
                serials.ForEach(SerialNumbers.Add);
            _done = args.Length > 2 ? args[2] as Action<List<string>> : null;
            EnableIgnore = args.Length > 3 && args[3] is bool ignore && ignore;
        }

        private void HandleScan()
        {
            var serial = TakeBarcode();
            if (string.IsNullOrEmpty(serial))
                return;
            // The match is exact and case-sensitive. A repeat shows an error and is not listed
            // again.
            if (SerialNumbers.Contains(serial))
                ShowErrorAlert($"{"Serial number already scanned:".Translated()} {serial}", "Error".Translated());
            else
                SerialNumbers.Add(serial);
            // Readies the entry for the next scan whether the serial was added or refused.
            ScanningReady = true;
        }

        private void Close(List<string> serials)
        {
            // The page is popped before the callback runs, the same order as the batch page uses.
            VmManager.PopNav();
            _done?.Invoke(serials);
        }
    }
}
