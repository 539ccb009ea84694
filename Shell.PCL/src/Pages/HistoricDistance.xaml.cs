/*
 * A XAML-backed page for mileage history; static properties expose its service module and mileage
 * menu titles and icon paths from Constants, readable without creating the page.
 */
using Model;
using Model.Tools;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Pages
{
    public partial class HistoricDistance : ContentPage
    {
        public static string ModuleTitle => Constants.ModuleName_Service;
        public static string ModuleIconPath => Constants.ModuleIcon_Service;
        /// <summary>
        /// Menu title and both icons use the mileage constants.
        /// </summary>
        public static string MenuTitle => Constants.MenuTitle_Mileage;
        public static string MenuIconPath => Constants.Icon_Mileage;
        public static string DesktopIconPath => Constants.DesktopItemImagePath_Mileage;

        public HistoricDistance()
        {
            // Loads the page's XAML layout.
            InitializeComponent();
        }
    }
}
