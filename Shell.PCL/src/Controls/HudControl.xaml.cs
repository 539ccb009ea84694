/*
 * Content view defined wholly by its XAML, which the constructor loads.
 */
using Xamarin.Forms;

namespace Shell.PCL.Controls {
	public partial class HudControl : ContentView {
		public HudControl () {
			InitializeComponent ();
		}
	}
}
