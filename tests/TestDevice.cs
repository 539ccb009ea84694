using System;
using System.IO;
using SOLRIFEN.Model.Interafces;
using SQLite;

namespace Tests
{
    /// <summary>The device's private storage for the tests: a temporary folder, registered once for SOLRIFEN.</summary>
    public static class TestDevice
    {
        public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "quickcount-tests-" + Guid.NewGuid().ToString("N"));

        static TestDevice()
        {
            Directory.CreateDirectory(DataDir);
            SOLRIFEN.Tools.Instance.Register<ISQLite>(() => new FileSqlite());
        }

        public static void Init() { }

        private class FileSqlite : ISQLite
        {
            public SQLiteConnection GetConnection(string filename) => new SQLiteConnection(Path.Combine(DataDir, filename));
        }
    }
}
