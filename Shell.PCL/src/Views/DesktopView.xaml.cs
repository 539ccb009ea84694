using System.Linq;
using Autofac;
using Model.BusinessLogic;
using Shell.PCL.Components;
using Shell.PCL.Pages.CustomItems;
using Xamarin.Forms;

namespace Shell.PCL.Views
{
    /// <summary>
    /// The desktop: one tile per pinned module item and pinned analyzer dashboard; a tile opens its
    /// page through the master page. Loading the menu here also fills the side menu.
    /// </summary>
    public partial class DesktopView : ContentPage
    {
        private readonly MenuBusinessLogic _menu;

        public DesktopView()
        {
            InitializeComponent();
            _menu = ComponentsContainer.Context.Resolve<MenuBusinessLogic>();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await _menu.PopulateMenu();
            await _menu.GetPinnedAnalyzerItems();

            tilesLayout.Children.Clear();
            foreach (var item in _menu.MenuItems.Where(i => i.Pinned).Concat(_menu.AnalyzerPinnedItems))
                tilesLayout.Children.Add(new StartViewCell(Color.FromHex("#1f3946"), item));
        }
    }
}
