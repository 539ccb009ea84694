
/*
 * Code-behind for a XAML-compiled shell page whose constructor only loads the layout declared in
 * markup.
 */
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.Views.Count
{
    /// <summary>
	/// Location counting view
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountLocationView : PortableTools.Pages.ShellContentPage
    {
        #region Constructors
        public CountLocationView()
		{
			// Builds the controls declared in XAML; without this call the page shows nothing.
			InitializeComponent();
		}
        #endregion
    }
}
