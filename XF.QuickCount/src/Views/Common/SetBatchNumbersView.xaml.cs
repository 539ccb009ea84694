/*
 * Compiled XAML page deriving from ShellContentPage; its code only loads the markup.
 */
using PortableTools.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetBatchNumbersView : ShellContentPage
    {
        public SetBatchNumbersView ()
        {
            // Builds the controls declared in the matching XAML, so they exist before use.
            InitializeComponent ();
        }        
    }
}
