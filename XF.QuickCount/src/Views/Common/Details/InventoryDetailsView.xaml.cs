/*
 * Shows or hides an on-hand tab each time the page appears, based on the view model's ReadOnly
 * flag. The constructor keeps the page from the second tab so it can be inserted again at index 1
 * after a read-only appearance removed it.
 */
using System.Linq;
using Autofac;
using Shell.PCL.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF.QuickCount.ViewModels.Common.Details;

namespace XF.QuickCount.Views.Common.Details
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryDetailsView : TabbedPage
    {
        private InventoryDetailsViewModel _vm;
        private Page _onhandPage;

        public InventoryDetailsView()
        {
            InitializeComponent();
            _vm = ComponentsContainer.Context.Resolve<InventoryDetailsViewModel>();
            // Needs at least two tabs from the XAML, or the indexer throws.
            _onhandPage = Children[1];
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if(_vm.ReadOnly)
            {
                if(Children.Any(c=> c is OnHandItemView))
                {
                    var item = Children.FirstOrDefault(w=>w is OnHandItemView);
                    Children.Remove(item);
                }
            }

            if(!_vm.ReadOnly)
            {
                if(!Children.Any(c=> c is OnHandItemView))
                {
                    // Index 1 puts the tab back in the position it was taken from.
                    Children.Insert(1, _onhandPage);
                }
            }
        }
    }
}
