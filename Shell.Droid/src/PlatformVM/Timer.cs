/*
 * SetTimer blocks the calling thread for 1.5 seconds, then returns.
 */
using Shell.PCL.Helpers;
using System.Threading;

namespace Shell.Droid.PlatformVM
{
    public class Timer : Shell.PCL.Helpers.ITimer
    {
        public void SetTimer()
        {
            Thread.Sleep(1500);
        }
    }
}
