/*
 * Settings page that also serves as a fixed menu entry, with static properties giving its menu
 * position, title and icon; list selections are cleared as soon as they occur.
 */
using PortableTools.Pages;
using Model.Interfaces;
using Model.Tools;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Shell.PCL.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppSettingsView : ShellContentPage, IFixedMenuItem
	{
		public AppSettingsView ()
		{
			InitializeComponent ();
		}

        /// <summary>
        /// Clearing the selection keeps rows from staying highlighted, so tapping the same row
        /// again raises a new selection.
        /// </summary>
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
			// Un-select item
			((ListView)sender).SelectedItem = null;
		}


		public static int MenuIndex { get; } = 6;
		
		public static string MenuTitle { get; } = Constants.MenuTitle_AppSettings;
		
		public static string MenuIconPath { get; }  = Constants.MenuIconPath_AppSettings;

	}
}
