/*
 * Builds a page from compiled XAML, then sets its title from
 * TranslationService.Translated("Quantity").
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NumberEditorView : PortableTools.Pages.ShellContentPage
    {
        public NumberEditorView()
        {
            InitializeComponent();

            // Assigned after InitializeComponent, so this replaces any title the XAML sets.
            Title = SOLRIFEN.Tools.TranslationService.Translated("Quantity");
        }
    }
}
