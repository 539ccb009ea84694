using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Model.Interfaces;
using Model.Types;
using PortableTools.MVVMHelpers;
using PortableTools.MVVMHelpers.Services.Impl;
using Shell.PCL.Components;
using Xamarin.Forms;

namespace Model.BusinessLogic
{
    /// <summary>
    /// The side menu and desktop: module items (with their pins), fixed items, pinned dashboards,
    /// and the pages they open. The platform's IMenuImplementation finds the items and stores the pins.
    /// </summary>
    public class MenuBusinessLogic
    {
        public List<HomeMenuItem> MenuItems { get; set; } = new List<HomeMenuItem>();

        public List<HomeMenuItem> AnalyzerPinnedItems { get; set; } = new List<HomeMenuItem>();

        public event EventHandler MenuItemsChanged;

        // Resolved on use: the implementation itself resolves this class when it is built.
        private static IMenuImplementation Implementation => ComponentsContainer.Context.Resolve<IMenuImplementation>();

        public async Task PopulateMenu()
        {
            await Implementation.LoadMenuItems();
            MenuItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        public List<HomeMenuItem> GetFixedMenuItems() => Implementation.GetFixedMenuItems();

        public async Task SetPinnedItem(HomeMenuItem item, bool pinned)
        {
            await Implementation.SetPinnedItem(item, pinned);
            MenuItemsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetDashboardIsPinned(HomeMenuItem item, bool pinned) => Implementation.SetDashboardItem(item, pinned);

        public Task<List<HomeMenuItem>> GetPinnedAnalyzerItems() => Implementation.GetPinnedAnalyzerItems();

        public bool DashboardIsPinned(string dashboardName) =>
            AnalyzerPinnedItems?.Any(i => i.IsAnalyzer && i.MenuTitle == dashboardName) ?? false;

        public Page GetView(HomeMenuItem item) => GetView(item.Type ?? Implementation.GetView(item.FullAssemblyTypeName));

        /// <summary>
        /// Creates the page. A page that has no binding context gets its view model by name
        /// (XxxView or XxxPage gets XxxViewModel) from the container, initialised like a navigation.
        /// </summary>
        public Page GetView(Type pageType)
        {
            if (pageType == null)
                return null;
            var page = (Page)Activator.CreateInstance(pageType);
            if (page.BindingContext != null)
                return page;
            var baseName = pageType.Name.EndsWith("View") || pageType.Name.EndsWith("Page") ? pageType.Name.Substring(0, pageType.Name.Length - 4) : pageType.Name;
            var vmType = ViewModelManagerDefault.LoadedTypes().FirstOrDefault(t => t.Name == baseName + "ViewModel" && !t.IsAbstract);
            if (vmType != null && ComponentsContainer.Context.TryResolve(vmType, out var vm))
            {
                (vm as BaseViewModel)?.Init();
                page.BindingContext = vm;
                (vm as BaseViewModel)?.OnActivate();
            }
            return page;
        }
    }
}
