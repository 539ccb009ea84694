/*
 * Content page built from XAML. Its static properties supply the service module name and icon,
 * plus this page's time-registration menu title, menu icon and desktop icon paths, all read from
 * Constants.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Model.Tools;

namespace Shell.PCL.Pages
{
	public partial class RegisterTimePage : ContentPage
	{
		public RegisterTimePage ()
		{
			InitializeComponent ();

		}

		public static string ModuleTitle { get; } = Constants.ModuleName_Service;

		public static string ModuleIconPath { get; } = Constants.ModuleIcon_Service;

		public static string MenuTitle { get; } = Constants.MenuTitle_RegisterTime;

		public static string MenuIconPath { get; } = Constants.Icon_RegisterTime;

		public static string DesktopIconPath { get; } = Constants.DesktopItemImagePath_RegisterTime;
	}
}
