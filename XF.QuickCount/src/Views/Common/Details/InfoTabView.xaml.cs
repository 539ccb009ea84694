/*
 * Page that logs construction failures instead of throwing them and clears each list selection as
 * soon as it is made.
 */
using XF.QuickCount.ViewModels.Common.Details;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Shell.PCL.Components;
using Autofac;

namespace XF.QuickCount.Views.Common.Details
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoTabView : ContentPage
    {
        public InfoTabView()
        {
            try
            {
                InitializeComponent();
                ComponentsContainer.Context.Resolve<InventoryDetailsViewModel>(); 
            }
            catch (Exception exception)
            {
                // The exception is not rethrown, so the page is still created, possibly without
                // its controls.
                SOLRIFEN.Solrifen.Log(exception.Message, exception);
            }
        }

        private void lstItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises ItemSelected again with a null item, and setting null
            // a second time changes nothing, so the handler does not loop.
            lstItems.SelectedItem = null;
        }
    }
}
