/*
 * Code-behind with no logic; its constructor's InitializeComponent call creates the controls
 * declared in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.TemplateSelector.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlainSwipeTemplate : ContentView
    {
        public PlainSwipeTemplate()
        {
            InitializeComponent();
        }
    }
}
