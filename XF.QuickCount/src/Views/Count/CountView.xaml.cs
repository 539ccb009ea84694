/*
 * A Xamarin.Forms page with its XAML compiled at build time, which exposes static titles and icon
 * paths for menu and desktop entries; being static, they can be read without creating the page.
 */
using Model.Interfaces;
using XF.QuickCount.Model.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.Views.Count
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountView : ContentPage, IModuleMenuItem
    {
        public static string ModuleTitle { get; } = XF.QuickCount.Model.Constants.Constants.ModuleName_Inventory;
        /// <summary>
        /// Unlike the other static properties, this icon path is a literal file name rather than a
        /// shared constant.
        /// </summary>
        public static string ModuleIconPath { get; } = "Barcode.png";
        public static string MenuIconPath { get; } = XF.QuickCount.Model.Constants.Constants.Icon_CountItems;
        public static string MenuTitle { get; } = XF.QuickCount.Model.Constants.Constants.MenuTitle_CountItems;
        public static string DesktopIconPath { get; } = XF.QuickCount.Model.Constants.Constants.DesktopItemImagePath_CountItems;
        public CountView()
        {
            // Builds the controls declared in the page's XAML, so it must run before any of them
            // is used.
            InitializeComponent();
        }
    }
}
