/*
 * Checks whether a directory exists by path and creates one.
 */
namespace PortableTools.Interfaces
{
    public interface IDirectoryWrapper
    {
        bool Exists(string path);

        void CreateDirectory(string path);
    }
}
