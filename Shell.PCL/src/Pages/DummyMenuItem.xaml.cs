/*
 * A XAML-backed placeholder page whose static properties give its module, menu and desktop icon
 * data without an instance, reusing the service module and register-time constants.
 */
using Model;
using Model.Tools;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Pages
{
    public partial class DummyMenuItem : ContentPage
    {
        public static string ModuleTitle => Constants.ModuleName_Service;
        public static string ModuleIconPath => Constants.ModuleIcon_Service;

        /// <summary>
        /// The menu title is a literal string, not a Constants entry.
        /// </summary>
        public static string MenuTitle => "Dummy One";
        public static string MenuIconPath => Constants.Icon_RegisterTime;
        public static string DesktopIconPath => Constants.DesktopItemImagePath_RegisterTime;

        public DummyMenuItem()
        {
            // Builds the page from its XAML.
            InitializeComponent();
        }
    }
}
