/*
 * Declares a page whose layout is defined in XAML, compiled ahead of time and loaded when the page
 * is constructed.
 */
namespace XF.QuickCount.Views.Count
{
	using PortableTools.Pages;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.FxCop.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class CountItemView : ShellContentPage
	{
		public CountItemView ()
		{
			// Builds the controls from the compiled XAML, so named elements stay null until this
			// returns.
			InitializeComponent ();
		}
	}
}
