using Xamarin.Forms.Xaml;

namespace Shell.PCL.Styles
{
    /// <summary>
    /// Holds the shell's colours and the ShellControlTemplate in its resources; the app copies them
    /// into its own resources. The page shows no content.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultStyles : Xamarin.Forms.ContentPage
    {
        public DefaultStyles()
        {
            InitializeComponent();
        }
    }
}
