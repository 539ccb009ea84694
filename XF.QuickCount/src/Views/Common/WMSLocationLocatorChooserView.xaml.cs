/*
 * Code-behind for a compiled XAML page that adds nothing beyond loading its markup.
 */
using PortableTools.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WMSLocationLocatorChooserView : ShellContentPage
    {
        public WMSLocationLocatorChooserView()
        {
            // Builds the controls declared in the XAML; fields for named elements stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
