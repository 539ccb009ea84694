/*
 * Page whose constructor only builds its XAML-declared layout.
 */
using PortableTools.Pages;

namespace XF.QuickCount.Views.Count
{
    public partial class CountQuickView : ShellContentPage
    {
        public CountQuickView()
        {
            // Named XAML elements exist only after this call.
            InitializeComponent();
        }
    }
}
