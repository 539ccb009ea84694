/*
 * Code-behind for a ContentView whose XAML is compiled at build time; it adds no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.TemplateSelector.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoSwipeTemplate : ContentView
    {
        public InfoSwipeTemplate()
        {
            InitializeComponent();
        }
    }
}
