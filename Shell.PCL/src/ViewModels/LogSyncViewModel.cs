using System.Collections.ObjectModel;
using System.Linq;
using PortableTools.MVVMHelpers;
using SOLRIFEN;
using SOLRIFEN.Model.DeviceManagementService;
using Xamarin.Forms;

namespace Shell.PCL.ViewModels
{
    /// <summary>
    /// The device log kept by SOLRIFEN, newest entry first, for the Logs and Sync page.
    /// </summary>
    public class LogSyncViewModel : BaseViewModel
    {
        private ObservableCollection<DeviceLog> _listOfLogs = new ObservableCollection<DeviceLog>();

        public ObservableCollection<DeviceLog> ListOfLogs
        {
            get { return _listOfLogs; }
            set { _listOfLogs = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// True once the log has been read.
        /// </summary>
        public bool IsInitialized { get; private set; }

        public void GetLogItems()
        {
            // Copied under the lock that SOLRIFEN takes while it adds to the log.
            IOrderedEnumerable<DeviceLog> logs;
            lock (Solrifen.Logs) logs = Solrifen.Logs.ToList().OrderByDescending(l => l.Date);
            IsInitialized = true;
            // Also called from sync progress on a worker thread; the bound list changes on the UI thread.
            Device.BeginInvokeOnMainThread(() => ListOfLogs = new ObservableCollection<DeviceLog>(logs));
        }

        public void ClearLogs()
        {
            Solrifen.ClearLog();
            GetLogItems();
        }
    }
}
