/*
 * Code-behind for a XAML page compiled at build time; its constructor only loads the XAML.
 */
using PortableTools.Pages;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BatchSelectionView : ShellContentPage
    {
        public BatchSelectionView()
        {
            InitializeComponent();
        }
    }
}
