/*
 * A list cell whose content is defined in its paired XAML, which is compiled at build time.
 */
using PortableTools.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostReadyLightCell : ViewCell
    {
        public PostReadyLightCell()
        {
            // Builds the cell's views from the XAML; named elements stay null until this runs.
            InitializeComponent();
        }

        void PanGestureRecognizer_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {

        }
    }
}
