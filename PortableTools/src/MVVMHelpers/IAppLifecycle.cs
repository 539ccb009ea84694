namespace PortableTools.MVVMHelpers
{
    // Services told when the app goes to sleep and comes back.
    public interface IAppLifecycle
    {
        void OnAppResume();

        void OnAppSleep();
    }
}
