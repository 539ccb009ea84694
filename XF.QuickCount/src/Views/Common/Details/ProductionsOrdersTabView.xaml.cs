/*
 * Tab view whose constructor only builds the layout declared in its XAML, which is compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.Views.Common.Details
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductionsOrdersTabView : CustomControl.ContentTab
	{
		public ProductionsOrdersTabView()
		{
			InitializeComponent();
		}
	}
}
