/*
 * Page whose constructor only builds the UI declared in its paired XAML markup.
 */
using Xamarin.Forms;

namespace XF.QuickCount.Views.Count
{
    public partial class CountQuickLocationScanView : PortableTools.Pages.ShellContentPage
    {
        public CountQuickLocationScanView()
        {
            InitializeComponent();
        }
    }
}
