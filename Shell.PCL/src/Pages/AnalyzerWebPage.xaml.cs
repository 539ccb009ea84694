/*
 * Shows a dashboard's web page. The constructor that takes a menu item finds the analyzer view
 * model's dashboard whose name matches the item's MenuTitle. It points the web view at that
 * dashboard's Url, or at null when no dashboard matches.
 */
using System.Linq;
using Autofac;
using Model.Types;
using Model.ViewModels;
using Shell.PCL.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Pages
{
    public partial class AnalyzerWebPage : ContentPage
    {
        private DashboardInfo _dashboard;

        public DashboardInfo Dashboard
        {
            get { return _dashboard; }
            set
            {
                // Skips the change notification when the same dashboard is assigned again.
                if (Equals(_dashboard, value))
                    return;
                _dashboard = value;
                OnPropertyChanged();
            }
        }


        AnalyzerViewModel _anlzVm = ComponentsContainer.Context.Resolve<AnalyzerViewModel>();

        public AnalyzerWebPage()
        {
            InitializeComponent();
        }

        bool _loading = false;

        public AnalyzerWebPage(HomeMenuItem item)
        {
            InitializeComponent();
            Dashboard = _anlzVm.Dashboards.FirstOrDefault(d => d.DashboardName == item.MenuTitle);
            myWebview.Source = Dashboard?.Url;

        }

        bool _firstTime = true;

        void LoadView()
        {

        }

        int _numOfFails = 0;

    }
}
