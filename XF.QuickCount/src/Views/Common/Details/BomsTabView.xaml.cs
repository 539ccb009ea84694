/*
 * Tab view built from compiled XAML whose list handler clears every selection at once, so tapped
 * rows don't stay highlighted.
 */
using Xamarin.Forms.Xaml;
using XF.QuickCount.CustomControl;

namespace XF.QuickCount.Views.Common.Details
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BomsTabView : ContentTab
    {
        public BomsTabView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast assumes only a ListView raises this event.
        /// </summary>
        private void ListView_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            ((Xamarin.Forms.ListView)sender).SelectedItem = null;
        }
    }
}
