/*
 * Confirms and carries out logout. After a translated yes/no alert, it logs out through
 * EnrollLoginViewModel and deletes the stored username, remember flag and password preferences.
 * Then, on the main thread, it hides the busy overlay, rebuilds the IoC container and navigates
 * destructively to the login view model. The view models it uses are resolved in the constructor
 * from the container that logout later rebuilds. The static index, title and icon members place
 * the page in the fixed menu.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Autofac;
using Model.BusinessLogic;
using Model.Interfaces;
using Model.Tools;
using Model.ViewModels;
using PortableTools.MVVMHelpers.Services;
using Shell.PCL.Components;
using Shell.PCL.ViewModels;
using Xamarin.Forms;
using SOLRIFEN.Tools;

namespace Shell.PCL.Pages
{
    public partial class LogOutPage : ContentPage, IFixedMenuItem
    {

        #region viewModels

        private readonly SettingsViewModel _setVm;
        private EnrollLoginViewModel enrollLoginViewModel;
        #endregion
        /// <summary>
        /// Fixed position of this page in the menu; LogsAndSyncPage uses 2.
        /// </summary>
        public static int MenuIndex { get; } = 7;

        public static string MenuTitle { get; } = Constants.MenuTitle_Logout;

        public static string MenuIconPath { get; } = Constants.MenuIconPath_LogOut;
        public LogOutPage()
        {
            InitializeComponent();
            _setVm = ComponentsContainer.Context.Resolve<SettingsViewModel>();
            enrollLoginViewModel = ComponentsContainer.Context.Resolve<EnrollLoginViewModel>();
            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
            // Windows Phone gets null here.
            btnLogOut.FontFamily = Device.OnPlatform("Slabo13px-Regular", "Slabo13px-Regular.ttf#Slabo 13px", null);
            lblWarning.FontFamily = Device.OnPlatform("Slabo13px-Regular", "Slabo13px-Regular.ttf#Slabo 13px", null);
        }

        private void BtnLogOut_OnClicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var logout = await DisplayAlert(TranslationService.Translated("Alert!"),
                TranslationService.Translated("Would you like to logout?"), TranslationService.Translated("Yes"),
                    TranslationService.Translated("No"));

                // Answering No gives false and leaves the session and stored preferences
                // untouched.
                if (!logout)
                {
                    return;
                }

                try
                {
                    await enrollLoginViewModel.Logout();
                    // Preferences are deleted only after Logout completes; if Logout throws, they
                    // are not deleted.
                    await DeleteUserPref();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // Because this runs in finally, the overlay is hidden and the login page shown
                    // whether or not logout or preference deletion threw.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        spinner.IsVisible = false;
                        overlay.IsVisible = false;
                        // The container is rebuilt before IViewModelManager is resolved, so
                        // navigation is resolved through the rebuilt context.
                        InitializationRoot.ReInitializeIoCContainer();
                        ComponentsContainer.Context.Resolve<IViewModelManager>().NavigateToDestructive<LoginViewModel>();
                    });
                }
            });
        }

        /// <summary>
        /// Removes the three stored login preferences one after another, awaiting each before the
        /// next.
        /// </summary>
        public async Task DeleteUserPref()
        {
            await _setVm.DeleteUserStringPref(Constants.Username_setting);
            await _setVm.DeleteUserBoolPref(Constants.Remember_setting);
            await _setVm.DeleteUserStringPref(Constants.Password_setting);
        }

        private void ShowSpinner()
        {
            overlay.IsVisible = true;
            spinner.IsVisible = true;
            spinner.IsRunning = true;
        }
    }
}
