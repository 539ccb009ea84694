using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Model.Interfaces;
using Model.ViewModels;
using PortableTools.MVVMHelpers.Services;
using Shell.PCL.Components;
using SOLRIFEN.Tools;
using Xamarin.Forms;

namespace Shell.PCL.ViewModels
{
    /// <summary>
    /// The login screen (LoginView): logs the user in or unenrolls the device through the
    /// enrollment/login logic it inherits. After a successful login it sends "AfterEnrolled" (the
    /// start-up then sets up the app's sync units) and calls NavigateToHomeAction.
    /// </summary>
    public class LoginViewModel : EnrollLoginViewModel
    {
        private readonly IPlatform _appPlatform = ComponentsContainer.Context.Resolve<IPlatform>();
        private string _userName;
        private string _password;

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; OnPropertyChanged(); }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; OnPropertyChanged(); }
        }

        public string AppVersion => _appPlatform.AppVersion;

        public ICommand LoginCommand { get; private set; }

        public ICommand UnenrollCommand { get; private set; }

        public Action NavigateToHomeAction { get; set; }

        public override void Init(params object[] args)
        {
            base.Init(args);
            LoginCommand = new Command(HandleLogin);
            UnenrollCommand = new Command(HandleUnenroll);
        }

        private async void HandleLogin()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            ShowLoadingIndicator(TranslationService.Translated("Logging in..."));
            // The login calls the servers synchronously, so it runs off the UI thread.
            var error = await Task.Run(() => LoginAsync(UserName, Password));
            IsBusy = false;
            if (error != null)
            {
                HideLoadingIndicator(false, TranslationService.Translated("Login failed") + "\n" + error.Message);
                return;
            }
            HideLoadingIndicator();
            MessagingCenter.Send(this, "AfterEnrolled");
            Device.BeginInvokeOnMainThread(() => NavigateToHomeAction?.Invoke());
        }

        private async void HandleUnenroll()
        {
            ShowLoadingIndicator(TranslationService.Translated("Unenrolling..."));
            await Task.Run(Unenroll);
            HideLoadingIndicator();
            ComponentsContainer.Context.Resolve<IViewModelManager>().NavigateToDestructive<EnrollmentViewModel>(null, null, false);
        }
    }
}
