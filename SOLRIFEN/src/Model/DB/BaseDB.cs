/*
 * Gives each subclass one SQLite connection for its file name, obtained through the resolved
 * ISQLite service, and creates the subclass's listed tables when it is constructed.
 */
using SOLRIFEN.Model.Interafces;
using SOLRIFEN.Tools;
using SQLite;
using System;

namespace SOLRIFEN.Model.DB
{
    abstract class BaseDB
    {
        SQLite.SQLiteConnection connection;
        public abstract string DBFileName { get; }
        public abstract Type[] TableTypes { get; }

        /// <summary>
        /// Reads both abstract properties before any subclass constructor body runs, so overrides
        /// must not depend on subclass fields.
        /// </summary>
        protected BaseDB()
        {
            connection = Instance.Resolve<ISQLite>().GetConnection(DBFileName);
            CreateTables();
        }

        public void CreateTables()
        {
            foreach (var i in TableTypes)
            {
                connection.CreateTable(i);
            }
        }

        public SQLite.SQLiteConnection GetConnection() {

            return connection;
        }
    }
}
