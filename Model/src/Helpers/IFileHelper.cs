namespace Model.Helpers
{
    public interface IFileHelper
    {
        void Copy(string sourcePath, string destinationPath);
    }

    public enum CustomNotificatorReportLevels
    {
        Warning,
        Error
    }

    /// <summary>
    /// Short messages shown by the platform (snackbar, toast).
    /// </summary>
    public interface ICustomNotificator
    {
        void ShowSnackbar(string message, CustomNotificatorReportLevels level);
        void ShowToast(string message);
    }
}
