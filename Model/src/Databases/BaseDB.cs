using System;
using System.Threading.Tasks;
using Autofac;
using SQLite;
using Model.Interfaces;
using Model.Tools;
using Shell.PCL.Components;

namespace Model.Databases
{
    /// <summary>
    /// A SQLite database file of the app. The connection is opened through the platform's ISQLite
    /// on first use (creating the tables it lacks) and can be closed and opened again, e.g. when
    /// the file is replaced by a download.
    /// </summary>
    public abstract class BaseDB
    {
        private SQLiteConnection _connection;
        private SQLiteAsyncConnection _asyncConnection;

        public abstract string DBFileName { get; }

        /// <summary>
        /// Where the file lives: by default in the enrollment's documents folder (Tool.GetDBFilePath).
        /// </summary>
        protected virtual string DBFilePath => Tool.GetDBFilePath(DBFileName, false);

        protected abstract Type[] TableTypes { get; }

        public SQLiteConnection GetConnection() => _connection ?? CreateConnection();

        public SQLiteAsyncConnection GetAsyncConnection()
        {
            if (_asyncConnection == null)
                CreateConnection();
            return _asyncConnection;
        }

        public SQLiteConnection CreateConnection()
        {
            CloseConnection();
            var sqlite = ComponentsContainer.Context.Resolve<ISQLite>();
            var path = DBFilePath;
            _connection = sqlite.GetConnection(path);
            _connection.CreateTables(CreateFlags.None, TableTypes);
            _asyncConnection = sqlite.GetAsyncConnection(path);
            return _connection;
        }

        public void CloseConnection()
        {
            _connection?.Close();
            _connection = null;
            // The async connection is pooled by path; closing it lets a new file at that path be opened.
            _asyncConnection?.CloseAsync().Wait();
            _asyncConnection = null;
        }

        public Task CreateTablesAsync() => GetAsyncConnection().CreateTablesAsync(CreateFlags.None, TableTypes);
    }
}
