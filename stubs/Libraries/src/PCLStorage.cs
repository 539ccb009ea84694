// Stand-in for PCLStorage (not served by NuGet), on System.IO: LocalStorage is the app's files folder
// <DEVICE_DATA_DIR>/files (Android Context.FilesDir); names are combined with the folder path, so full paths work too.
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum FileAccess { Read, ReadAndWrite }
    /// <summary>
    /// Only ReplaceExisting exists here. PCLStorage also offers GenerateUniqueName, FailIfExists
    /// and OpenIfExists, and CreateFileAsync below ignores whichever option it is given.
    /// </summary>
    public enum CreationCollisionOption { ReplaceExisting }
    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

    public interface IFile
    {
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess);
        Task DeleteAsync();
    }

    public interface IFolder
    {
        string Path { get; }
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
        Task<IFile> GetFileAsync(string name);
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new LocalFileSystem();

        class LocalFileSystem : IFileSystem
        {
            public IFolder LocalStorage { get; } =
                new LocalFolder(Directory.CreateDirectory(System.IO.Path.Combine(StandIn.DeviceData.Dir, "files")).FullName);
        }
    }

    class LocalFile : IFile
    {
        public LocalFile(string path) => Path = path;
        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess) => Task.FromResult<Stream>(fileAccess == FileAccess.Read
            ? new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read)
            : new FileStream(Path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite));

        public Task DeleteAsync()
        {
            if (!File.Exists(Path)) throw new FileNotFoundException("File does not exist", Path);
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }

    class LocalFolder : IFolder
    {
        public LocalFolder(string path) => Path = path;
        public string Path { get; }

        string Full(string name) => System.IO.Path.Combine(Path, name);

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            File.Create(Full(desiredName)).Dispose();   // ReplaceExisting: an existing file is truncated
            return Task.FromResult<IFile>(new LocalFile(Full(desiredName)));
        }

        public Task<IFile> GetFileAsync(string name)
        {
            if (!File.Exists(Full(name))) throw new FileNotFoundException("File does not exist", Full(name));
            return Task.FromResult<IFile>(new LocalFile(Full(name)));
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name) => Task.FromResult(
            File.Exists(Full(name)) ? ExistenceCheckResult.FileExists
            : Directory.Exists(Full(name)) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
    }
}
