// Stand-in for Acr.UserDialogs (not served by NuGet): each dialog is put on the device screen as an open
// StandIn.Dialog in StandIn.ScreenDialogs.Open; the screen answers it, which completes the awaiting call.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace StandIn
{
    // One dialog on the screen. No buttons = a loading box (removed by HideLoading).
    public class Dialog
    {
        public string Title, Message;
        public List<string> Buttons = new List<string>();
        public bool HasInput;
        public string Placeholder, Text;
        public readonly TaskCompletionSource<(string Button, string Text)> Done =
            new TaskCompletionSource<(string Button, string Text)>(TaskCreationOptions.RunContinuationsAsynchronously);

        // Called by the screen: closes the dialog with the tapped button and the typed text.
        public void Answer(string button, string text = null)
        {
            ScreenDialogs.Close(this);
            Done.TrySetResult((button, text ?? Text));
        }
    }

    public static class ScreenDialogs
    {
        // Open dialogs, oldest first; the screen shows the last one. Lock on the list to read it.
        public static readonly List<Dialog> Open = new List<Dialog>();

        public static Dialog Show(Dialog d)
        {
            lock (Open) Open.Add(d);
            return d;
        }

        public static void Close(Dialog d)
        {
            lock (Open) Open.Remove(d);
        }
    }
}

namespace Acr.UserDialogs
{
    using StandIn;

    public interface IUserDialogs
    {
        void Alert(string message, string title = null);
        Task<bool> ConfirmAsync(string message, string title = null);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        Dialog _loading;

        public static void Init(Android.App.Activity activity) { }

        public void Alert(string message, string title = null) =>
            ScreenDialogs.Show(new Dialog { Title = title, Message = message, Buttons = { "Ok" } });

        public async Task<bool> ConfirmAsync(string message, string title = null)
        {
            var d = ScreenDialogs.Show(new Dialog { Title = title, Message = message, Buttons = { "Ok", "Cancel" } });
            return (await d.Done.Task).Button == "Ok";
        }

        public async Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var d = ScreenDialogs.Show(new Dialog { Title = title, Buttons = buttons.Concat(new[] { destructive, cancel }).Where(b => b != null).ToList() });
            return (await d.Done.Task).Button;
        }

        // A second call while the box is open only changes its text.
        public void ShowLoading(string title = null)
        {
            lock (ScreenDialogs.Open)
            {
                if (_loading != null && ScreenDialogs.Open.Contains(_loading)) { _loading.Title = title; return; }
                _loading = ScreenDialogs.Show(new Dialog { Title = title });
            }
        }

        public void HideLoading()
        {
            if (_loading != null) ScreenDialogs.Close(_loading);
            _loading = null;
        }
    }
}
