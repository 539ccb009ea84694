/*
 * Opens, closes and deletes SQLite database files for the shared code, registered as the
 * Xamarin.Forms ISQLite dependency. A name with a forward or back slash is used as a path as it
 * stands; any other name goes in the personal folder. Only the sync connection from GetConnection
 * is remembered in _conn, so CloseConnection and DeleteDatabase act on the latest one, and async
 * connections are returned untracked.
 */
using System;
using System.IO;
using Shell.Droid.PlatformVM;
using Model.Interfaces;
using Model.Databases;

[assembly: Xamarin.Forms.Dependency(typeof(SQLite_Android))]
namespace Shell.Droid.PlatformVM
{
    public class SQLite_Android : ISQLite, SOLRIFEN.Model.Interafces.ISQLite
    {
        SQLite.SQLiteConnection _conn;

        public SQLite_Android() { }

        static string GetDatabasePath(string filename)
        {
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal); // Documents folder
            string path = Path.Combine(documentsPath, filename);
            return path;
        }

        public SQLite.SQLiteConnection GetConnection(string filename)
        {
            string path;
            // "data.db" becomes the personal folder joined with "data.db", while "/sdcard/x.db" is
            // used directly.
            if (filename.Contains("/") || filename.Contains("\\"))
                path = filename;
            else
                path = GetDatabasePath(filename);
            // Kept so CloseConnection and DeleteDatabase close the connection opened last.
            return _conn = new SQLite.SQLiteConnection(path, true);
        }

        public SQLite.SQLiteAsyncConnection GetAsyncConnection(string filename)
        {
            string path;
            if (filename.Contains("/") || filename.Contains("\\"))
                path = filename;
            else
                path = GetDatabasePath(filename);
            // The second argument true makes sqlite-net store DateTime as ticks, the same as the
            // sync connection.
            return new SQLite.SQLiteAsyncConnection(path, true);
        }

        public void DeleteDatabase(string filename)
        {
            string path;
            if (filename.Contains ("/") || filename.Contains ("\\"))
                path = filename;
            else
                path = GetDatabasePath(filename);
            try
            {
                if (_conn != null)
                    _conn.Close();

            }
            catch { /*do not worry if cant close or delete it non-existance*/}
            // The file is deleted even if closing failed.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            // _conn is cleared whether or not it was opened on this file.
            _conn = null;
        }

        public void CloseConnection()
        {
            if (_conn != null)
            {
                _conn.Close();
                _conn.Dispose();
                _conn = null;
                // Collecting and waiting for finalizers after Dispose lets finalizers of leftover
                // SQLite objects run before the caller goes on.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }
}
