/*
 * Base for view models. Title and IsBusy raise PropertyChanged on every set. Each dialog helper
 * runs its UserDialogs call on the main thread, so the helpers can be called from background code.
 * Init and OnActivate are empty hooks for subclasses to override. The Activity methods simply
 * forward to the Loading ones.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace PortableTools.MVVMHelpers
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        private string _title;
        private bool _isBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get { return _title; }
            // There is no equality check, so assigning the same title still notifies bindings.
            set { _title = value; OnPropertyChanged(); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; OnPropertyChanged(); }
        }

        // Called by the view model manager with the navigation arguments, before the page is bound.
        public virtual void Init(params object[] args)
        {
        }

        // Called by the view model manager once the page is shown.
        public virtual void OnActivate()
        {
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so setters call this without an
        /// argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void ShowLoadingIndicator(string message)
        {
            Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.ShowLoading(message));
        }

        public void HideLoadingIndicator()
        {
            Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.HideLoading());
        }

        // Hides the loading box; a message other than blanks is then shown to the user.
        public void HideLoadingIndicator(bool success, string message)
        {
            // Hiding and alerting run in one main-thread action, so the alert always follows the
            // hide.
            Device.BeginInvokeOnMainThread(() =>
            {
                UserDialogs.Instance.HideLoading();
                if (!string.IsNullOrWhiteSpace(message))
                    UserDialogs.Instance.Alert(message, success ? null : "Error");
            });
        }

        public void ShowActivityIndicator(string message) => ShowLoadingIndicator(message);

        public void HideActivityIndicator() => HideLoadingIndicator();

        public void HideActivityIndicator(bool success, string message) => HideLoadingIndicator(success, message);

        public void ShowErrorAlert(string message, string title)
        {
            Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.Alert(message, title));
        }
    }
}
