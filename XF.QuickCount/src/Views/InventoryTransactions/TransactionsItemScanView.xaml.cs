/*
 * Code-behind for a build-time compiled XAML page in the inventory transactions area that exposes
 * its module and menu titles and icon paths as static values taken from Constants.
 */
using Model.Interfaces;
using PortableTools.Pages;
using XF.QuickCount.Model.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XF.QuickCount.Views.InventoryTransactions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionsItemScanView : ShellContentPage, IModuleMenuItem
    {
        public TransactionsItemScanView()
        {
            // Loads the compiled XAML and wires its named elements, so it must run before any of
            // them are used.
            InitializeComponent();
        }

        /// <summary>
        /// These getter-only statics are set once when the type initializes, so every instance
        /// shares the same values.
        /// </summary>
        public static string ModuleTitle { get; } = Constants.InventoryModuleName;

        public static string ModuleIconPath { get; } = Constants.InventoryModuleIcon;

        public static string MenuTitle { get; } = Constants.MenuTitle_Transactions;

        public static string MenuIconPath { get; } = Constants.Icon_Transactions;

        public static string DesktopIconPath { get; } = Constants.DesktopItemImagePath_Transactions;
    }
}
