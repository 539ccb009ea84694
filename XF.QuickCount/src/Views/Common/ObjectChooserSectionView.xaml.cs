/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
namespace XF.QuickCount.Views.Common;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ObjectChooserSectionView : ContentPage
{
    public ObjectChooserSectionView()
    {
        // Loads the page's XAML; named elements are unset until this runs.
        InitializeComponent();
    }
}
