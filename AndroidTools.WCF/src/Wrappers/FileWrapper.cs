/*
 * Passes IFileWrapper calls straight to System.IO.File, so shared code can test, delete, move,
 * create and write files.
 */
using System.IO;
using PortableTools.Interfaces;

namespace AndroidTools.Wrappers
{
    public class FileWrapper : IFileWrapper
    {
        public bool Exists(string path) => File.Exists(path);

        public void Delete(string path) => File.Delete(path);

        /// <summary>
        /// File.Move throws when the destination already exists.
        /// </summary>
        public void Move(string sourceFileName, string destFileName) => File.Move(sourceFileName, destFileName);

        /// <summary>
        /// Creates or truncates the file and returns a read-write stream that the caller disposes.
        /// </summary>
        public Stream Create(string path) => File.Create(path);

        public void WriteAllBytes(string path, byte[] bytes) => File.WriteAllBytes(path, bytes);
    }
}
