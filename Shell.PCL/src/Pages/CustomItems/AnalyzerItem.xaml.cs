/*
 * Backs a list cell that pins or unpins an analyzer dashboard. The MenuBusinessLogic is resolved
 * from the container once, when the cell is built. Each time the switch toggles, a new
 * HomeMenuItem is built from the switch's DashboardInfo binding context and passed to
 * SetDashboardIsPinned with its pinned state.
 */
using Model.BusinessLogic;
using Model.Tools;
using Model.Types;
using Autofac;
using Shell.PCL.Components;
using Shell.PCL.ViewModels;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using SOLRIFEN.Tools;

namespace Shell.PCL.Pages.CustomItems
{
    public partial class AnalyzerItem
    {
        private HomeMenuItem module;
        private MenuBusinessLogic dscVm;
        public HomeMenuItem Module
        {
            get { return module; }
            set
            {
                // Equals means assigning an equal item again raises no Module change notification.
                if (Equals(module, value))
                    return;

                module = value;
                OnPropertyChanged("Module");
            }
        }

        public AnalyzerItem()
        {
            InitializeComponent();
            dscVm = ComponentsContainer.Context.Resolve<MenuBusinessLogic>();
            // A tap recognizer is added only when the view has none, so an existing one is kept
            // and no second is added.
            if (!View.GestureRecognizers.Any())
            {
                View.GestureRecognizers.Add(new TapGestureRecognizer());
            }
        }
        
        private void MSwitch_OnToggled(object sender, ToggledEventArgs e)
        {
            var sw = (Switch)sender;
            var di = (DashboardInfo)sw.BindingContext;

           // The item is rebuilt on every toggle, replacing any earlier Module. Pinned takes
           // mSwitch's current state.
           Module = new HomeMenuItem("Analyzer", di.DashboardName, di.Name, mSwitch.IsToggled)
            {
                DesktopIconPath = Constants.AnalyzerDesktopIconPath,
                ModuleIcon = "home.png",
                MenuIcon = Constants.AnalyzerMenuIconPath
            };
            dscVm.SetDashboardIsPinned(Module, Module.Pinned);
        }
    }
}
