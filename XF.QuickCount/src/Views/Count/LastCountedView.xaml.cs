/*
 * Code-behind for a compiled XAML page; its constructor only loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using XF.QuickCount.CustomControl;

namespace XF.QuickCount.Views.Count
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LastCountedView : PortableTools.Pages.ShellContentPage
    {
        
        public LastCountedView()
        {
            // Builds the XAML-defined content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
