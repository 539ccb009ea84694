/*
 * Lists the user's analyzer dashboards by binding the list view to the Dashboards collection of
 * the resolved analyzer view model. Each time the page appears, the dashboards are downloaded, and
 * then the dashboard list and the pinned items are reloaded.
 */
using Autofac;
using Model.BusinessLogic;
using Model.Interfaces;
using Model.ViewModels;
using Shell.PCL.Components;
using Shell.PCL.Pages.CustomItems;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Pages
{
    public partial class DashboardsPage : ContentPage
    {
        private AnalyzerViewModel avm;
        private MenuBusinessLogic dsc;
        public DashboardsPage()
        {
            InitializeComponent();
            avm = ComponentsContainer.Context.Resolve<AnalyzerViewModel>();
            dsc = ComponentsContainer.Context.Resolve<MenuBusinessLogic>();
            
               
            this.BindingContext = avm;
            dashboardsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(AnalyzerViewModel.Dashboards));
            dashboardsListView.ItemTemplate = new DataTemplate(typeof(AnalyzerItem));


        }
        // The user's dashboards meta file is downloaded from the cloud storage, then the list is reloaded.
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ComponentsContainer.Context.Resolve<IAnalyzerViewModel>().DownloadDashboardsTask(false);
            ReloadTables();
        }

        /// <summary>
        /// Called only after the download task completes. It reloads the dashboards first, then the
        /// pinned analyzer items.
        /// </summary>
        void ReloadTables()
        {
            avm.LoadDashboards();
            dsc.GetPinnedAnalyzerItems();
        }
    }
}
