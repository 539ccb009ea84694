/*
 * Declares a contract with one parameterless CloseApp method that returns nothing.
 */
namespace Shell.PCL.Helpers
{
    public interface IAndroidMethods
    {
        void CloseApp();
    }
}
