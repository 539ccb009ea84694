/*
 * Defines a Xamarin.Forms list cell whose content comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.DataTemplates {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LineWithVariantCellTemplate : ViewCell {
		public LineWithVariantCellTemplate() {
			// Builds the cell's view from the XAML markup at construction.
			InitializeComponent();
		}
	}
}
