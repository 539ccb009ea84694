/*
 * A Xamarin.Forms list cell whose content comes entirely from its paired, build-time-compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ObjectChooserSectionTemplate : ViewCell
    {
        public ObjectChooserSectionTemplate()
        {
            // Builds the views declared in XAML, so the cell has content once constructed.
            InitializeComponent();
        }
    }
}
