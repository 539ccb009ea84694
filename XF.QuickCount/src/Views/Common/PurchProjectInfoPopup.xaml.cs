/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.Views.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PurchProjectInfoPopup : ContentView
	{
		public PurchProjectInfoPopup ()
		{
			// Builds the XAML-declared elements; named children exist only after this call.
			InitializeComponent ();
		}
	}
}
