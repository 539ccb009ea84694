namespace Shell.PCL.Helpers
{
    /// <summary>
    /// Declares a contract with the same parameterless void CloseApp method as IAndroidMethods.
    /// </summary>
    public interface IConfirmOnExit
    {
        void CloseApp();
    }
}
