/*
 * Enrolls the device using an ID of at most six characters typed by the user. The constructor
 * resolves the platform, enrollment and settings services, sets fonts and sizes, and installs the
 * length limit. Each appearance loads the stored enroll key into the entry in the background.
 * Tapping enroll shows a loading dialog, subscribes a one-shot completion handler and starts
 * EnrollAsync. Its result arrives through OnEnrollCompleted, which either shows the error or moves
 * on to the login view model. On Android the back button also closes the app.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Autofac;
using Model.Interfaces;
using Model.Tools;
using Model.Types;
using Model.Types.Enrollment;
using Model.ViewModels;
using Model.WCF.Services.Enrollment;
using Shell.PCL.Components;
using Shell.PCL.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Pages
{
    public partial class EnrollmentPage : ContentPage
    {
        private EnrollLoginViewModel enrollLoginViewModel;
        private IPlatform _platform;
        private SettingsViewModel _setVm;
        public EnrollmentPage()
        {
            InitializeComponent();
            _platform = ComponentsContainer.Context.Resolve<IPlatform>();
            enrollLoginViewModel = ComponentsContainer.Context.Resolve<EnrollLoginViewModel>();
            _setVm = ComponentsContainer.Context.Resolve<SettingsViewModel>();
            try
            {
                Tool.ResolveOnlineStatus();
            }
            catch (Exception) 
            {
                throw;
            }
                                    
            txtVersion.Text = SOLRIFEN.Tools.TranslationService.Translated("version No. ") + _platform.AppVersion;
            // Device.OnPlatform picks the first value on iOS, the second on Android and null
            // elsewhere, and the same pair is applied to each text control.
            txtVersion.FontFamily = Device.OnPlatform<string>("Slabo13px-Regular", "Slabo13px-Regular.ttf#Slabo 13px", null);
            enrollmentId.FontFamily = Device.OnPlatform<string>("Slabo13px-Regular", "Slabo13px-Regular.ttf#Slabo 13px", null);
            title.FontFamily = Device.OnPlatform<string>("Slabo13px-Regular", "Slabo13px-Regular.ttf#Slabo 13px", null);
            btnEnroll.FontFamily = Device.OnPlatform<string>("Slabo13px-Regular", "Slabo13px-Regular.ttf#Slabo 13px", null);

            enrollmentId.HeightRequest = 50;
            imgLogo.HeightRequest = 150;
            imgLogo.WidthRequest = 150;

            SetInputLength();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Task.Run(async () => 
            {
                // The stored key is read off the UI thread. When no setting exists, the entry is
                // set to an empty string.
                var p = await ComponentsContainer.Context.Resolve<SettingsViewModel>().GetSettingsAsync(SettingsKey.EnrollKey);
                var enrollKeyStr = "";
                if (p != null)
                {
                    enrollKeyStr = p.PrefValue;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Posted to the main thread because it updates a control, and the new text
                    // also passes through the six-character limit.
                    enrollmentId.Text = enrollKeyStr;
                });
            });
        }

        private async void BtnEnroll_OnClicked(object sender, EventArgs e)
        {
            // The loading dialog is shown before the empty check, so both branches have to hide
            // it.
            Device.BeginInvokeOnMainThread(() =>
            {
                UserDialogs.Instance
                    .ShowLoading(SOLRIFEN.Tools.TranslationService.Translated("Enrolling Device..."));
            });

            if (string.IsNullOrEmpty(enrollmentId.Text))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayAlert(SOLRIFEN.Tools.TranslationService.Translated("Alert!"), SOLRIFEN.Tools.TranslationService.Translated("Don't leave the field empty!"), SOLRIFEN.Tools.TranslationService.Translated("OK"));
                    UserDialogs.Instance
                        .HideLoading();
                });
            }
            else
            {
                // The completion handler is attached before Enroll starts and removes itself when
                // it runs, so each tap gets one completion.
                EnrollLoginViewModel.EnrollCompletedDelegate completed = null;
                completed = (
                    EnrollmentResult result, Exception thrown
                    ) =>
                {
                    enrollLoginViewModel.OnEnrollCompleted -= completed;
                    // A failure hides the loading dialog and shows the exception message, and the
                    // navigation below is skipped.
                    if (thrown != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UserDialogs.Instance
                                .HideLoading();
                            DisplayAlert(SOLRIFEN.Tools.TranslationService.Translated("Alert!"), SOLRIFEN.Tools.TranslationService.Translated("Failed to enroll\n") + thrown.Message,
                                SOLRIFEN.Tools.TranslationService.Translated("OK"));
                        });
                        return;
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        UserDialogs.Instance
                            .HideLoading();
                        
                        // Scheduled with the synchronization context captured here on the main
                        // thread, so the navigation runs on the UI thread.
                        Task.Factory.StartNew(() =>
                        {
                            ComponentsContainer.Context.Resolve<PortableTools.MVVMHelpers.Services.IViewModelManager>().NavigateToDestructive<ViewModels.LoginViewModel>();
                        },
                        System.Threading.CancellationToken.None,
                        TaskCreationOptions.PreferFairness,
                        TaskScheduler.FromCurrentSynchronizationContext());
                        
                    });
                    
                };
                enrollLoginViewModel.OnEnrollCompleted += completed;

                Enroll();
            }
        }

        void Enroll()
        {
            var es = ComponentsContainer.Context.Resolve<IEnrollmentService>();
            // The ID is stored in Tool.EnrollmentId before EnrollAsync starts. EnrollAsync is not
            // awaited, so the outcome reaches the page only through OnEnrollCompleted.
            Tool.EnrollmentId = enrollmentId.Text;
            enrollLoginViewModel.EnrollAsync(enrollmentId.Text, "");
        }
        protected override bool OnBackButtonPressed()
        {
            // On Android the app is asked to close before the default back handling runs.
            if (Device.OS == TargetPlatform.Android)
            {
                DependencyService.Get<IAndroidMethods>().CloseApp();
            }
            return base.OnBackButtonPressed();
        }

        private void SetInputLength()
        {
            int _limit = 6;

            // Each time the text grows past six characters, the last character is removed. Setting
            // Text raises TextChanged again, so a pasted "12345678" is trimmed to "1234567" and
            // then to "123456".
            enrollmentId.TextChanged += (object sender, TextChangedEventArgs args) =>
            {
                var s = enrollmentId.Text;
                if (s.Length > _limit)
                {
                    s = s.Remove(s.Length - 1);
                    enrollmentId.Text = s;
                }
            };
        }
    }
}
