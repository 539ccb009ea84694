using System.Threading.Tasks;
using SQLite;
using SOLRIFEN.Model.SharedTypes.Enrollment.ApplicationConfigurations;

namespace Model.Interfaces
{
    /// <summary>
    /// Device facts and the app's storage folder, supplied by the platform.
    /// </summary>
    public interface IPlatform
    {
        string DeviceName { get; }
        string DeviceModel { get; }
        string SystemVersion { get; }
        string AppVersion { get; }
        /// <summary>
        /// The app's private documents folder; databases with a bare file name live here.
        /// </summary>
        string DocumentPath { get; }
        string GetOrCreateDeviceId();
    }

    /// <summary>
    /// Opens SQLite files: a bare file name is placed in the platform's documents folder, a name
    /// containing a path separator is used as it is.
    /// </summary>
    public interface ISQLite
    {
        SQLiteConnection GetConnection(string filename);
        SQLiteAsyncConnection GetAsyncConnection(string filename);
        void DeleteDatabase(string filename);
        void CloseConnection();
    }

    public interface ISaveAndLoad
    {
        Task SaveTextAsync(string filename, string text);
        Task<string> LoadTextAsync(string filename);
        bool FileExists(string filename);
    }

    /// <summary>
    /// Enrolls the SOLRIFEN device-management library with a key, or undoes that.
    /// </summary>
    public interface ISolrifenInitializer
    {
        void Initialize(string enrollment);
        void Uninitialize();
    }

    /// <summary>
    /// Takes the server's app configuration (zipped XML or the object) and applies it.
    /// </summary>
    public interface IAppConfigService
    {
        Task GetAppConfig(byte[] serverinfo);
        Task GetAppConfig(ApplicationConfigurationInfo applicationConfiguration);
    }
}
