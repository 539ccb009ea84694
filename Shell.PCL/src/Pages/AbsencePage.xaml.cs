/*
 * A Xamarin.Forms page whose layout comes from its XAML; static properties give its module, menu
 * and desktop titles and icon paths from Constants, readable without creating the page.
 */
using Model;
using Model.Tools;
using Shell.PCL.Components;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;

namespace Shell.PCL.Pages
{
    public partial class AbsencePage : ContentPage
    {
        public static string ModuleTitle => Constants.ModuleName_Service;
        public static string ModuleIconPath => Constants.ModuleIcon_Service;
        public static string MenuTitle => Constants.MenuTitle_Absence;
        public static string MenuIconPath => Constants.Icon_Absence;
        public static string DesktopIconPath => Constants.DesktopItemImagePath_Absence;

        public AbsencePage()
        {
            // Loads the XAML-defined layout, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
