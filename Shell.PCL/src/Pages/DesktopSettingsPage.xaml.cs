/*
 * Shows the settings menu with the app version, and adds Analyzer and Reports toolbar buttons when
 * the login result enables dashboards. Every appearance repopulates the menu through
 * MenuBusinessLogic, which is also the binding context. The list is bound to MenuItems only when
 * it has entries. The Analyzer button pushes DashboardsPage, and a spinner with an overlay can be
 * shown and hidden over the page.
 */
using System;
using System.Linq;
using Autofac;
using Model.BusinessLogic;
using Model.Interfaces;
using Model.Tools;
using Shell.PCL.Components;
using Shell.PCL.Pages.CustomItems;
using Shell.PCL.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Pages
{
    public partial class DesktopSettingsPage : ContentPage, IFixedMenuItem
    {
        private IPlatform _platform;
        private MenuBusinessLogic vm;
        public DesktopSettingsPage()
        {
            InitializeComponent();
            _platform = ComponentsContainer.Context.Resolve<IPlatform>();
            vm = ComponentsContainer.Context.Resolve<MenuBusinessLogic>();
           this.BindingContext = vm;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            
            try
            {
                txtVersion.Text = SOLRIFEN.Tools.TranslationService.Translated("version No. ") + _platform.AppVersion;
                // The null-conditional chain yields null when there is no login result or setup,
                // which fails the == true test, so no toolbar buttons appear.
                if (SOLRIFEN.Solrifen.LoginResult?.EnrollmentSetup?.DashboardsEnabled == true)
                {
                    analyzerBtn = new ToolbarItem() { Text = SOLRIFEN.Tools.TranslationService.Translated("Analyzer") };
                    reportsBtn = new ToolbarItem() { Text = SOLRIFEN.Tools.TranslationService.Translated("Reports") };
                    // isCreated makes sure the toolbar items and the Clicked handler are added
                    // only on the first appearance that has dashboards enabled.
                    if (!isCreated)
                    {
                        ToolbarItems.Add(analyzerBtn);
                        ToolbarItems.Add(reportsBtn);
                        analyzerBtn.Clicked += AnalyzerBtn_Clicked;
                        isCreated = true;
                    }
                }
                await vm.PopulateMenu();
                
                settingsListView.ItemTemplate = new DataTemplate(typeof(DesktopSettingsItem));
                if (vm.MenuItems.Any())
                {
                    settingsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(MenuBusinessLogic.MenuItems));
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and then rethrown unchanged.
                SOLRIFEN.Solrifen.Log("UnExpected Exception", e);
                throw;
            }
        }

        private bool isCreated = false;
        private ToolbarItem analyzerBtn;
        private ToolbarItem reportsBtn;

        private void AnalyzerBtn_Clicked(object sender, EventArgs e)
        {
            // Page creation and navigation are posted to the UI thread.
            Device.BeginInvokeOnMainThread(()=> {
                DashboardsPage dp = new DashboardsPage();
                Navigation.PushAsync(dp);
            });
        }

        public static int MenuIndex { get; } = 4;

        public static string MenuTitle { get; } = Constants.MenuTitle_DesktopSettings;
        public static string MenuIconPath { get; } = Constants.MenuIconPath_DesktopSettings;

        void HideSpinner()
        {
            spinner.IsVisible = false;
            overlay.IsVisible = false;
        }
        
        void ShowSpinner()
        {
            // The overlay is made visible before the spinner, and it is hidden after the spinner
            // in HideSpinner.
            overlay.IsVisible = true;
            spinner.IsVisible = true;
            spinner.IsRunning = true;
        }

    }
}
