/*
 * The side menu of the master-detail shell, showing menu items in groups: first a start group of
 * fixed items, then one group per module of the pinned items. The page is its own binding context,
 * so XAML binds to AllMenuItems and ShowViewCommand. The groups are rebuilt on the main thread
 * whenever the menu business logic raises MenuItemsChanged. On appearing, only the start group is
 * shown, and only when nothing is pinned. A tap or the command passes the item to the
 * master-detail page's Selected.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Autofac;
using Model;
using Model.BusinessLogic;
using Model.Types;
using Model.ViewModels;
using Shell.PCL.Components;
using Shell.PCL.Controls;
using Shell.PCL.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using System.Collections.Generic;
using SOLRIFEN;
using SOLRIFEN.Tools;

namespace Shell.PCL.Pages.CustomItems
{
    public partial class MyMenuPage : ContentPage
    {
        /// <summary>
        /// Static readonly, so it is translated once, when the type is first used, and keeps that
        /// text afterwards.
        /// </summary>
        private static readonly string FixedMenuItemModuleName = TranslationService.Translated("Start");
        private MyMasterDetailPage root;
        private List<TheNavigationPage> tempList;

        private MenuBusinessLogic _dscVM;
        private TableRoot menuRoot;

        private readonly string _startSectionTitle = FixedMenuItemModuleName;

        private HomeMenuItem startPage;
        private MyMenuPage menuPage;

        private AnalyzerViewModel anzVM;

        private ObservableCollection<MenuItemGroup> _allMenuItems;
        /// <summary>
        /// A change is raised only when a different collection is assigned, so each rebuild, which
        /// assigns a new one, makes the bound list rebind.
        /// </summary>
        public ObservableCollection<MenuItemGroup> AllMenuItems
        {
            get => _allMenuItems;
            set
            {
                if (Equals(AllMenuItems, value))
                {
                    return;
                }

                _allMenuItems = value;
                OnPropertyChanged(nameof(AllMenuItems));
            }
        }

        private ICommand _showViewCommand;

        public ICommand ShowViewCommand
        {
            get => _showViewCommand;
            set
            {
                if (Equals(_showViewCommand, value))
                {
                    return;
                }

                _showViewCommand = value;
                OnPropertyChanged(nameof(ShowViewCommand));
            }
        }

        /// <summary>
        /// mp receives the selections. The business logic and analyzer view model come from the
        /// Autofac container, which must be able to resolve them before this page is built.
        /// </summary>
        public MyMenuPage(MyMasterDetailPage mp)
        {
            root = mp;

            InitializeComponent();

            // The employee name is read once, here, and is not refreshed afterwards.
            txtEmployeeName.Text = Solrifen.LoggedInUser.EmployeeName;

            _dscVM = ComponentsContainer.Context.Resolve<MenuBusinessLogic>();
            anzVM = ComponentsContainer.Context.Resolve<AnalyzerViewModel>();
            tempList = new List<TheNavigationPage>();

            BindingContext = this;

            ShowViewCommand = new Command(ShowView);

            // The whole rebuild is posted to the main thread because it changes the collection
            // bound to the list view.
            _dscVM.MenuItemsChanged += (sender, args) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The collection is replaced before the fixed-item check; with no fixed items
                    // only the pinned items are shown.
                    AllMenuItems = new ObservableCollection<MenuItemGroup>();

					#region
					// The fixed items form the first group, titled with the translated start name.
					List<HomeMenuItem> fixedHomeMenuItems = _dscVM.GetFixedMenuItems();
					if (fixedHomeMenuItems != null && fixedHomeMenuItems.Count > 0)
					{
						var fixedMenuItemsAsGroup = new MenuItemGroup(FixedMenuItemModuleName, FixedMenuItemModuleName);
						fixedHomeMenuItems.ForEach(item =>
						{
							// The title is translated here only; the pinned items below and the
							// fixed items in OnAppearing are added untranslated.
							item.MenuTitle = TranslationService.Translated(item.MenuTitle);
							fixedMenuItemsAsGroup.Add(item);
						});

						AllMenuItems.Add(fixedMenuItemsAsGroup);
					}
					#endregion

					#region
					var pinnedModuleMenuItems = _dscVM.MenuItems;
					if (pinnedModuleMenuItems != null)
					{
						// Only pinned items appear in the module groups; if none are pinned, no
						// module group is added.
						List<HomeMenuItem> pinnedMenuItems = pinnedModuleMenuItems.Where(i => i.Pinned)?.ToList();
						if (pinnedMenuItems != null && pinnedMenuItems.Count > 0)
						{
							// GroupBy keeps the order in which each module title first appears and
							// keeps item order within a group. For example, pinned items of
							// modules A, B, A give group A with two items, then group B.
							var groupByModuleTitle = pinnedMenuItems.GroupBy(item => item.ModuleTitle);
							foreach (var group in groupByModuleTitle)
							{
								// The module title serves as both the group title and its short
								// name.
								var pinnedModuleMenuItemsAsGroup = new MenuItemGroup(group.Key, group.Key);
								group.ForEach(item =>
								{
									pinnedModuleMenuItemsAsGroup.Add(item);
								});

								AllMenuItems.Add(pinnedModuleMenuItemsAsGroup);
							}
						}
					}
					#endregion
				});
            };
        }

        /// <summary>
        /// Ignores null and anything that is not a HomeMenuItem, and does nothing if no
        /// master-detail page was given.
        /// </summary>
        private void ShowView(object obj)
        {
            HomeMenuItem item = obj as HomeMenuItem;
            if (item == null)
            {
                return;
            }

            root?.Selected(item);
        }

        /// <summary>
        /// Only when the item list is missing or has no pinned items is the menu reset to the start
        /// group alone; otherwise it keeps the groups from the last change event.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            var pinnedModuleMenuItems = _dscVM.MenuItems;
            var itsListIsEmpty = pinnedModuleMenuItems == null ||
                pinnedModuleMenuItems.Where(i => i.Pinned).ToList().Count <= 0;
            if (itsListIsEmpty)
            {
                AllMenuItems = new ObservableCollection<MenuItemGroup>();

                List<HomeMenuItem> fixedHomeMenuItems = _dscVM.GetFixedMenuItems();
                if (fixedHomeMenuItems != null && fixedHomeMenuItems.Count > 0)
                {
                    var fixedMenuItemsAsGroup = new MenuItemGroup(FixedMenuItemModuleName, FixedMenuItemModuleName);
                    fixedHomeMenuItems.ForEach(item => fixedMenuItemsAsGroup.Add(item));

                    AllMenuItems.Add(fixedMenuItemsAsGroup);
                }
            }
        }

        /// <summary>
        /// A tap takes the same path as ShowViewCommand.
        /// </summary>
        private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e) => ShowView(e.Item);
    }
}
