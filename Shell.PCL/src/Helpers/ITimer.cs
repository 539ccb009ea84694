/*
 * Declares a contract whose one SetTimer method takes no arguments and returns nothing.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Shell.PCL.Helpers
{
    public interface ITimer
    {
        void SetTimer();
    }
}
