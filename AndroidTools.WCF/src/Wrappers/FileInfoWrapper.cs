/*
 * Exposes one file's System.IO.FileInfo through IFileInfoWrapper; every member reads the FileInfo
 * created in the constructor.
 */
using System;
using System.IO;
using PortableTools.Interfaces;

namespace AndroidTools.Wrappers
{
    public class FileInfoWrapper : IFileInfoWrapper
    {
        private readonly FileInfo _info;

        public FileInfoWrapper(string fileName)
        {
            _info = new FileInfo(fileName);
        }

        public string Name => _info.Name;

        public string FullName => _info.FullName;

        public string Extension => _info.Extension;

        public long Length => _info.Length;

        /// <summary>
        /// FileInfo caches its values after the first read, so these can be stale.
        /// </summary>
        public DateTime LastModified => _info.LastWriteTime;

        /// <summary>
        /// Opens a read-only stream that the caller must dispose.
        /// </summary>
        public Stream OpenRead() => _info.OpenRead();
    }
}
