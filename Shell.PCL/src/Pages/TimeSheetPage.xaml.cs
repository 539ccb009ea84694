/*
 * Content page built from XAML. Its static properties supply the service module name and icon
 * shared with RegisterTimePage, plus timesheet-specific menu title, menu icon and desktop icon
 * paths from Constants.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Model.Tools;

namespace Shell.PCL.Pages
{
	public partial class TimeSheetPage : ContentPage
	{
		public TimeSheetPage ()
		{
			InitializeComponent ();
		}

		public static string ModuleTitle { get; } = Constants.ModuleName_Service;

		public static string ModuleIconPath { get; } = Constants.ModuleIcon_Service;

		public static string MenuTitle { get; } = Constants.MenuTitle_Timesheet;

		public static string MenuIconPath { get; } = Constants.Icon_Timesheet;

		public static string DesktopIconPath { get; } = Constants.DesktopItemImagePath_Timesheet;
	}
}
