/*
 * Tab view whose layout is defined in compiled XAML and loaded when it is constructed; list
 * selection changes have no effect here.
 */
using XF.QuickCount.CustomControl;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.Views.Common.Details
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationsTabView : ContentTab
    {
        public ReservationsTabView()
        {
            // Builds the controls declared in the XAML, so named elements are null until this call
            // returns.
            InitializeComponent();
        }

        void lstItems_ItemSelected(object sender, SelectedItemChangedEventArgs e) { }
    }
}
