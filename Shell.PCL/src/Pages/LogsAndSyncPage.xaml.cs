/*
 * Shows device logs and starts a sync from the toolbar. A LogSyncViewModel is the binding context,
 * and its ListOfLogs feeds the list; tapping a log opens LogDetailsPage. The sync button checks
 * connectivity and asks a question. HandleOldSync then requires storage credentials and an empty
 * upload queue before it subscribes to the shared SynchronizeService and runs StartPartialSync on
 * a background task. Progress events show a loading dialog with the status text and reload the
 * logs. Finishing hides the dialog, reports failure, reloads the logs and detaches all four
 * handlers.
 */
using System;
using Acr.UserDialogs;
using Autofac;
using Model.Interfaces;
using Model.Se;
using Model.Tools;
using PortableTools.MVVMHelpers.Services;
using Shell.PCL.Components;
using Shell.PCL.Pages.CustomItems;
using Shell.PCL.ViewModels;
using Xamarin.Forms;
using System.Threading.Tasks;
using SOLRIFEN.Tools;

namespace Shell.PCL.Pages
{
    public partial class LogsAndSyncPage : ContentPage, IFixedMenuItem
    {
        public static int MenuIndex => 2;
        public static string MenuTitle => Constants.MenuTitle_LogsAndSync;
        public static string MenuIconPath => Constants.MenuIconPath_LogAndSync;
        private IPlatform _platform;

        private SynchronizeService _syncVM;
        /// <summary>
        /// Created directly rather than resolved, so each page instance keeps its own log list
        /// state.
        /// </summary>
        private readonly LogSyncViewModel vm = new LogSyncViewModel();

        public LogsAndSyncPage()
        {
            InitializeComponent();
            _platform = ComponentsContainer.Context.Resolve<IPlatform>();
            _syncVM = ComponentsContainer.Context.Resolve<SynchronizeService>();

            BindingContext = vm;
            #region ToolBarItems
            var SelectedLogs = new ToolbarItem() { Icon = "queue.png" };
            var StartSync = new ToolbarItem() { Icon = "sync.png" }; 

            var ClearLogs = new ToolbarItem() { Icon = "clearlogs.png" };

            ToolbarItems.Add(SelectedLogs);
            ToolbarItems.Add(StartSync);
            ToolbarItems.Add(ClearLogs);
            StartSync.Clicked += HandleSync;
            ClearLogs.Clicked += HandleClearLogs;

            #endregion
            // The version label joins the translated prefix with IPlatform.AppVersion.
            txtVersion.Text = TranslationService.Translated("version No. ") + _platform.AppVersion;
            txtVersion.FontFamily = Device.OnPlatform("Slabo13px-Regular", "Slabo13px-Regular.ttf#Slabo 13px", null);
            offlineMode.FontFamily = Device.OnPlatform("Slabo13px-Regular", "Slabo13px-Regular.ttf#Slabo 13px", null);
            // OnPlatform gives a bottom margin of 15 on iOS, 5 on Android and 0 on Windows Phone.
            mSwitch.Margin = new Thickness(10, 0, 0, Device.OnPlatform(15, 5, 0));
            offlineMode.Margin = new Thickness(Device.OnPlatform(65, 55, 10), 0, 0, 10);

            #region ListView
            logsListView.ItemTemplate = new DataTemplate(typeof(LogItem));
            logsListView.ItemTapped += (sender, e) =>
            {
                // The tapped log is stored in the static Tool.SelectedLog before LogDetailsPage is
                // pushed with no arguments.
                Tool.SelectedLog = (SOLRIFEN.Model.DeviceManagementService.DeviceLog)e.Item;
                Device.BeginInvokeOnMainThread(() =>
                {
                    ShowSpinner();
                    Navigation.PushAsync(new LogDetailsPage());
                    HideSpinner();
                });
            };
            #endregion
        }
        private void HandleClearLogs(object sender, EventArgs e)
        {
            vm.ClearLogs();
        }
        #region synchronization
        private void HandleSync(object sender, EventArgs e)
        {
            // Offline returns at once with no prompt; ValidateBeforeSync checks again later.
            if (!Tool.IsOnline(true))
                return;

            Device.BeginInvokeOnMainThread(async () =>
            {
                // DisplayAlert returns true for the accept button, so update is true for Newest
                // and false for All items.
                var update = await DisplayAlert(TranslationService.Translated("Sync"),
                            TranslationService.Translated("Would you like to sync everything or the newest items only?"),
                            TranslationService.Translated("Newest"), TranslationService.Translated("All items"));

                Device.BeginInvokeOnMainThread(() => ShowSpinner());

                if (!update)
                {
                    try
                    {
                        HandleOldSync();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                else
                {
                    HandleOldSync();
                }

            });
        }

        private void HandleOldSync()
        {
            if (ValidateBeforeSync())
            {
                // A non-empty upload queue stops the sync before any handler is attached and
                // closes the loading dialog.
                if (_syncVM.IsAnyItemPendingUpload)
                {
                    DisplayAlert(TranslationService.Translated("Error"), TranslationService.Translated("Queue is not empty"), TranslationService.Translated("OK"));
                    HideSpinner();
                    return;
                }

                // While a sync is already running, nothing is subscribed and no new sync is
                // started.
                if (!_syncVM.IsSyncing)
                {
                    _syncVM.Started += HandleStarted;

                    _syncVM.OnSyncProgressChanged += HandleOnSyncProgressChanged;

                    // Removing before adding means a single leftover subscription of this handler
                    // is not doubled.
                    _syncVM.OnSyncProgressChanged -= _syncVM_OnSyncProgressChanged;
                    _syncVM.OnSyncProgressChanged += _syncVM_OnSyncProgressChanged;

                    _syncVM.Finished += HandleFinished;
                    // StartPartialSync runs on a background task, so the progress and finish
                    // handlers may be raised off the main thread.
                    Task.Factory.StartNew(_syncVM.StartPartialSync);

                }
            }
        }

        /// <summary>
        /// Receives the sync outcome and detaches every handler attached in HandleOldSync, so the
        /// next run subscribes afresh.
        /// </summary>
        private void HandleFinished(bool success)
        {
            HideSpinner();
            // Only a false result shows the failure alert; the logs are reloaded either way.
            if (!success)
                DisplayAlert(TranslationService.Translated("Sync failed"), TranslationService.Translated("Please, check the logs for more detailed information."), TranslationService.Translated("OK"));

            ReloadLogs();
            _syncVM.OnSyncProgressChanged -= HandleOnSyncProgressChanged;
            _syncVM.OnSyncProgressChanged -= _syncVM_OnSyncProgressChanged;
            _syncVM.Started -= HandleStarted;
            _syncVM.Finished -= HandleFinished;

        }

        private void HandleOnSyncProgressChanged(double progress, string status)
        {
            ReloadLogs();
        }

        private void ReloadLogs()
        {
            vm.GetLogItems();
        }


        private void HandleStarted(object sender, EventArgs e)
        {
        }


        private bool ValidateBeforeSync()
        {
            if (!Tool.IsOnline(true))
                return false;

            // Null-conditional access yields null when any link of the login result chain is
            // missing, and IsNullOrWhiteSpace then rejects it.
            var storageAcct = SOLRIFEN.Solrifen.LoginResult?.EnrollmentSetup?.StorageAccount?.Name;
            var storageKey = SOLRIFEN.Solrifen.LoginResult?.EnrollmentSetup?.StorageAccount?.Key;

            if (string.IsNullOrWhiteSpace(storageAcct) || string.IsNullOrWhiteSpace(storageKey))
                return false;

            return true;

        }

        private void SyncBtn_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => ShowSpinner());
        }

        #endregion

        #region Loading Funcs
        private void HideSpinner()
        {
            UserDialogs.Instance.HideLoading();
        }
        private void ShowSpinner()
        {
        }
        /// <summary>
        /// Each progress event reshows the loading dialog with the latest status text until
        /// HideSpinner closes it.
        /// </summary>
        void _syncVM_OnSyncProgressChanged(double progress, string status = "")
        {
            UserDialogs.Instance.ShowLoading(status);
        }
        #endregion Loading Funcs


        #region perform actions upon page load and page appearance
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The ListOfLogs path resolves against vm, which the constructor set as
            // BindingContext.
            logsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ListOfLogs");
            // Logs are fetched here only while vm reports it is not initialized. Later refreshes
            // come from ReloadLogs during and after a sync.
            if (!vm.IsInitialized)
            {
                vm.GetLogItems();
            }


        }
        #endregion
    }
}
