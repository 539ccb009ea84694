/*
 * Content page whose markup is compiled at build time; its constructor only loads that markup.
 */
using Xamarin.Forms.Xaml;

namespace Shell.PCL.DefaultResources {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageResources : Xamarin.Forms.ContentPage {
        public ImageResources() {
            InitializeComponent();
        }
    }
}
