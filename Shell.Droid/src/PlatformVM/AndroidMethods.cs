/*
 * Registers with the Xamarin.Forms dependency service an app close that ends the current process
 * outright.
 */
using Shell.PCL.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(Shell.Droid.PlatformVM.AndroidMethods))]
namespace Shell.Droid.PlatformVM
{
    public class AndroidMethods : IAndroidMethods
    {
        public void CloseApp()
        {
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }
    }
}
