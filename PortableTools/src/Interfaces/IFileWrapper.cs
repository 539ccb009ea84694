/*
 * File operations by path: checking existence, deleting, moving, creating a file as a stream, and
 * writing all bytes.
 */
using System.IO;

namespace PortableTools.Interfaces
{
    public interface IFileWrapper
    {
        bool Exists(string path);

        void Delete(string path);

        void Move(string sourceFileName, string destFileName);

        Stream Create(string path);

        void WriteAllBytes(string path, byte[] bytes);
    }
}
