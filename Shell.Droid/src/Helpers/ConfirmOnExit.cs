/*
 * Ends the app by killing its own Android process at once.
 */
using Android.OS;
using Shell.PCL.Helpers;
using Xamarin.Forms;

namespace Shell.Droid.Helpers
{
    public class ConfirmOnExit : IConfirmOnExit
    {

        public void CloseApp()
        {
           Process.KillProcess(Process.MyPid());
        }
    }
}
