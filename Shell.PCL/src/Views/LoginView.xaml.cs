/*
 * Login screen code that builds its XAML layout, then gives the container's login view model a
 * callback that sets a first-time flag and swaps the app's root page.
 */
using Autofac;
using Shell.PCL.Components;
using Shell.PCL.Pages;
using Shell.PCL.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shell.PCL.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView
    {
        public LoginView()
        {
            InitializeComponent();

            ComponentsContainer.Context.Resolve<LoginViewModel>().NavigateToHomeAction = HandleNavigateToHome;
        }

        private void HandleNavigateToHome()
        {
            Model.Tools.Tool.IsFirstTime = true;
            // Replacing MainPage swaps out the whole root page, so the back button cannot return
            // to login.
            Application.Current.MainPage = new MyMasterDetailPage();
        }
    }
}
