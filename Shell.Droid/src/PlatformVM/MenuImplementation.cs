/*
 * Builds the home menu by scanning loaded assemblies for exported types that implement
 * IModuleMenuItem, reading their static title and icon properties by reflection and merging pinned
 * state saved in the personal database. LoadMenuItems puts the sorted list on the shared
 * MenuBusinessLogic, then PutModulesIntoDB filters it against the app configuration's feature
 * names and rewrites the stored non-analyzer rows. Analyzer dashboards are rows with IsAnalyzer
 * set, and vm.AnalyzerPinnedItems caches the pinned ones for DashboardIsPinned and
 * GetAnalyzerView. Fixed menu items and view lookups resolve types across the same assembly set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading.Tasks;
using AndroidTools.Helpers;
using Autofac;
using Model.BusinessLogic;
using Model.Databases;
using Model.Interfaces;
using Model.Tools;
using Model.Types;
using SOLRIFEN;
using SOLRIFEN.Model.Enums;
using SOLRIFEN.Tools;
using Shell.PCL.Components;
using Shell.PCL.Helpers;
using Shell.PCL.Pages;
using Xamarin.Forms;
using AppConfig = Model.Types.AppConfig.AppConfig;
using ConfigKeyType = Model.Types.AppConfig.ConfigKeyType;
using static Shell.PCL.Components.ComponentsContainer;

namespace Shell.Droid.PlatformVM
{
    public class MenuImplementation : IMenuImplementation
    {
        #region Properties

        private PersonalDB _personalDB;
        private bool isFirstRun = true;
        /// <summary>
        /// Resolved from the container when the instance is built; it holds MenuItems and
        /// AnalyzerPinnedItems, the state every method here reads or replaces.
        /// </summary>
        private MenuBusinessLogic vm = Context.Resolve<MenuBusinessLogic>();
        /// <summary>
        /// Cache of discovered menu item types; while it is empty the next LoadMenuItems call scans
        /// the assemblies again.
        /// </summary>
        private List<Type> _menuItemTypes = new List<Type>();

        #endregion Properties

        public MenuImplementation(PersonalDB personalDB)
        {
            _personalDB = personalDB;
        }

        public async Task<List<HomeMenuItem>> LoadMenuItems()
        {
            // A null list compares as false here, so only an empty list triggers the scan; if no
            // matching types exist, every call rescans.
            if (_menuItemTypes?.Count <= 0)
            {
                // Dynamic assemblies are skipped because reading ExportedTypes on them throws
                // NotSupportedException.
                var assemblies = System.AppDomain.CurrentDomain.GetAssemblies()
                    .OrderBy(i => i.FullName)
                    .Where(a => !(a.ManifestModule is ModuleBuilder)).ToList();
                _menuItemTypes = assemblies.SelectMany(s => s.ExportedTypes)
                    .Where(p => typeof(IModuleMenuItem).IsAssignableFrom(p) && !p.IsInterface).ToList();
            }
            // Saved non-analyzer rows are read once per call and used only to restore each item's
            // pinned flag.
            var pinnedItems = await _personalDB.GetAsyncConnection().Table<HomeMenuItem>().Where(i => i.IsAnalyzer == false).ToListAsync();
            List<HomeMenuItem> items = new List<HomeMenuItem>();
            foreach (var i in _menuItemTypes)
            {
                var menuTitle = iUtil.GetStaticProperty<string>(i, "MenuTitle");
                var menuIconPath = iUtil.GetStaticProperty<string>(i, "MenuIconPath");
                var desktopIconPath = iUtil.GetStaticProperty<string>(i, "DesktopIconPath");
                var modTitle = iUtil.GetStaticProperty<string>(i, "ModuleTitle");
                var modulIconPath = iUtil.GetStaticProperty<string>(i, "ModuleIconPath");
                // A saved row matches only when both MenuTitle and ModuleTitle are equal; no match
                // leaves the item unpinned.
                var isPinned = pinnedItems.FirstOrDefault(p => p.MenuTitle == menuTitle && p.ModuleTitle == modTitle)?.Pinned ?? false;
                var item = new HomeMenuItem(i.FullName, modTitle, modulIconPath, menuTitle, menuIconPath, desktopIconPath, isPinned);

                // Any change to an item rewrites all module rows through PutModulesIntoDB.
                item.MenuItemChanged += OnMenuItemChanged;
                item.ShowViewCommand = new Command<HomeMenuItem>(HandleShowView);
                items.Add(item);
            }

            items = items.OrderBy(i => i.MenuTitle).ToList();


            vm.MenuItems = items;
            // PutModulesIntoDB may replace vm.MenuItems with a filtered list, so the list returned
            // can be shorter than the one built above.
            await PutModulesIntoDB();
            return vm.MenuItems;
        }

        private void HandleShowView(HomeMenuItem view)
        {
            FormsConstants.MyMaster.Selected(view);
        }

        public async Task PutModulesIntoDB()
        {
            Console.WriteLine(Tool.DocumentsPath);

            // All non-analyzer rows are deleted and the current list reinserted; analyzer rows are
            // left as they are.
            await _personalDB.GetAsyncConnection().ExecuteAsync("Delete from HomeMenuItem where IsAnalyzer = 0");
            // Filtering runs after the delete and before the inserts, so items removed by
            // configuration are not stored.
            CheckForBackwardsCompatibility();
            foreach(var item in vm.MenuItems)
            {
                // Each insert has its own try so one failed row does not stop the rest.
                try
                {
                    await _personalDB.GetAsyncConnection().InsertAsync(item);
                }
                catch (Exception e)
                {
                    Solrifen.Log("Couldn't Put MenuItem (" + item.MenuTitle + ") State in DB", e);
                }
            }
        }

        private void CheckForBackwardsCompatibility()
        {
            
            try
            {
                // Filtering is on unless the AppSettings key says otherwise, since the default
                // passed is true.
                if (vm.MenuItems?.Count > 0 && (bool)AppConfig.GetConfigValue("ValidateEnabledFeaturesWithConfig", ConfigKeyType.AppSettings, true))
                {
                    var allFeaturesListCrossModules = AppConfig.CurrentAppConfiguration?.Modules?.SelectMany(m => m.Features);
                    // An item stays only if some feature in any module has a name equal to its
                    // MenuTitle ignoring case, e.g. feature "Reports" keeps title "reports"; with
                    // no configuration or modules every item is removed.
                    vm.MenuItems = vm.MenuItems.Where(mi => allFeaturesListCrossModules?.Any(f => f.Name?.Equals(mi.MenuTitle, StringComparison.OrdinalIgnoreCase) ?? false) ?? false)?.ToList();
                }
            }
            catch (Exception e)
            {
                // On failure vm.MenuItems keeps the unfiltered list, which is then stored.
                Solrifen.Log("Couldn't Filter MenuItems", e);
            }
        }

        /// <summary>
        /// Replaces the stored analyzer row with this title by one carrying the new pinned flag,
        /// then refreshes the cache from the database.
        /// </summary>
        public async void SetDashboardItem(HomeMenuItem dashItem, bool pinned)
        {
            await _personalDB.GetAsyncConnection().ExecuteAsync("Delete from HomeMenuItem where IsAnalyzer = 1 and MenuTitle==?", dashItem.MenuTitle);
            dashItem.Pinned = pinned;
            await _personalDB.GetAsyncConnection().InsertAsync(dashItem);

            if (vm.AnalyzerPinnedItems.FirstOrDefault(i => i.MenuTitle == dashItem.MenuTitle) == null)
                vm.AnalyzerPinnedItems.Add(dashItem);

            // The reload keeps only rows pinned true, so an unpinned dashboard added just above
            // drops out again.
            await GetPinnedAnalyzerItems();
        }

        public async Task SetPinnedItem(HomeMenuItem dashItem, bool pinned)
        {
            try
            {
                // Same delete-then-insert as for dashboards, but on non-analyzer rows; failures
                // are logged and not rethrown.
                await _personalDB.GetAsyncConnection().ExecuteAsync("Delete from HomeMenuItem where IsAnalyzer = 0 and MenuTitle==?", dashItem.MenuTitle);
                dashItem.Pinned = pinned;
                await _personalDB.GetAsyncConnection().InsertAsync(dashItem);
            }
            catch (Exception e)
            {
                Solrifen.Log("Couldn't Save New Pinned/UnPinned HomeMenuItem (" + dashItem.MenuTitle + ")", e);
            }
        }

        public async Task<List<HomeMenuItem>> GetPinnedAnalyzerItems()
        {
            vm.AnalyzerPinnedItems = await _personalDB.GetAsyncConnection().Table<HomeMenuItem>().Where(i => i.IsAnalyzer == true && i.Pinned == true).ToListAsync();
            return vm.AnalyzerPinnedItems;
        }

        public bool DashboardIsPinned(HomeMenuItem dash)
        {
            // Reads only the cached list, so it reflects the database as of the last
            // GetPinnedAnalyzerItems call.
            return vm.AnalyzerPinnedItems.Any(i => i.IsAnalyzer && i.MenuTitle == dash.MenuTitle);
        }

        #region FixedMenuItems

        /// <summary>
        /// Types are ordered by their static MenuIndex before titles are translated, giving
        /// ascending index order.
        /// </summary>
        public List<HomeMenuItem> GetFixedMenuItems()
        {
            return System.AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !(a.ManifestModule is ModuleBuilder)).SelectMany(s => s.ExportedTypes)
                .Where(p => typeof(IFixedMenuItem).IsAssignableFrom(p) && !p.IsInterface)
                .Select((i) => new
                {
                    FullAssemblyTypeName = i.FullName,
                    MenuTitle = iUtil.GetStaticProperty<string>(i, "MenuTitle"),
                    MenuIconPath = iUtil.GetStaticProperty<string>(i, "MenuIconPath"),
                    Index = iUtil.GetStaticProperty<int>(i, "MenuIndex"),
                    Type = i
                }).OrderBy(i => i.Index).ToList().Select(i => new HomeMenuItem()
                {
                    FullAssemblyTypeName = i.FullAssemblyTypeName,
                    MenuTitle = TranslationService.Translated(i.MenuTitle),
                    MenuIcon = i.MenuIconPath,
                    Type = i.Type
                }).ToList();
        }

        /// <summary>
        /// Returns the first exported type with this full name, or null when none is loaded.
        /// </summary>
        public Type GetPInnedMenuItems(string fullAsemblyName)
        {
            return System.AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !(a.ManifestModule is ModuleBuilder))
                .SelectMany(s => s.ExportedTypes).FirstOrDefault(i => i.FullName == fullAsemblyName);
        }

        /// <summary>
        /// Same lookup as GetPInnedMenuItems: first exported type with the full name, or null.
        /// </summary>
        public Type GetView(string fullAsemblyName)
        {
            return System.AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !(a.ManifestModule is ModuleBuilder))
                .SelectMany(s => s.ExportedTypes).FirstOrDefault(i => i.FullName == fullAsemblyName);
        }

        #endregion FixedMenuItems

        #region Analyzer

        public Type GetAnalyzerView(HomeMenuItem item)
        {
            // Holds the AnalyzerWebPage type only if its assembly is loaded and the type is
            // exported, otherwise null.
            Type page = System.AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !(a.ManifestModule is ModuleBuilder))
                    .SelectMany(s => s.ExportedTypes).FirstOrDefault(i => i == typeof(AnalyzerWebPage));

            // The page type is returned only when a pinned dashboard has the same MenuTitle as the
            // item, otherwise null.
            var analyzerItemFromDB = vm.AnalyzerPinnedItems.FirstOrDefault(b => b.MenuTitle == item.MenuTitle);
            return analyzerItemFromDB?.MenuTitle == item.MenuTitle ? page : null;
        }

        #endregion Analyzer

        /// <summary>
        /// Handler attached to each item's MenuItemChanged in LoadMenuItems.
        /// </summary>
        private async void OnMenuItemChanged(object sender, HomeMenuItem item)
        {
            await PutModulesIntoDB();
        }
    }
}
