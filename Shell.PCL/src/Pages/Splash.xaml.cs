/*
 * Loads its XAML-defined content and adds no behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Pages
{
	public partial class Splash : ContentPage
	{
		public Splash ()
		{
			InitializeComponent ();
		}
	}
}
