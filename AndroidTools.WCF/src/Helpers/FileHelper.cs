using System.IO;

namespace AndroidTools.Helpers
{
    public class FileHelper : Model.Helpers.IFileHelper
    {
        // Overwrites the destination, as the database swap after a download needs.
        public void Copy(string sourcePath, string destinationPath)
        {
            File.Copy(sourcePath, destinationPath, true);
        }
    }
}
