/*
 * Passes IDirectoryWrapper calls straight to System.IO.Directory, so shared code can check and
 * create folders.
 */
using System.IO;
using PortableTools.Interfaces;

namespace AndroidTools.Wrappers
{
    public class DirectoryWrapper : IDirectoryWrapper
    {
        public bool Exists(string path) => Directory.Exists(path);

        public void CreateDirectory(string path) => Directory.CreateDirectory(path);
    }
}
