using Xamarin.Forms;

namespace XF.QuickCount.CustomControl
{
    /// <summary>A tab page of a TabbedPage (item details tabs); inherits the tabbed page's BindingContext.</summary>
    public class ContentTab : ContentPage
    {
    }
}
