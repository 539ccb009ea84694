/*
 * Lets each platform open a SQLite connection for a given file name.
 */
using SQLite;

namespace SOLRIFEN.Model.Interafces
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection(string filename);
    }
}
