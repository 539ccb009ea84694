/*
 * A settings page built from XAML that, when constructed, resolves an app configuration service
 * and a settings view model from the shared Autofac container and keeps them in fields.
 */
using Autofac;
using Model.Interfaces;
using Model.ViewModels;
using Shell.PCL.Components;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Constants = Model.Tools.Constants;

namespace Shell.PCL.Pages
{
    public partial class AppSettingsPage : ContentPage
    {
        /// <summary>
        /// A fixed menu index of 4, next to the menu title and icon from Constants; no module title
        /// or desktop icon is declared here.
        /// </summary>
        public static int MenuIndex => 4;
        public static string MenuTitle => Constants.MenuTitle_AppSettings;
        public static string MenuIconPath => Constants.MenuIconPath_AppSettings;

        SettingsViewModel _setVM;
        IAppConfigService _appSrv;

        public AppSettingsPage()
        {
            InitializeComponent();

            // Resolve throws if the container lacks these registrations, so the container must be
            // set up before the page is constructed.
            _appSrv = ComponentsContainer.Context.Resolve<IAppConfigService>();
            _setVM = ComponentsContainer.Context.Resolve<SettingsViewModel>();
        }
    }
}
