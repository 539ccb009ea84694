using System;
using System.IO;

namespace PortableTools.Interfaces
{
    // One file; implementations take the path as constructor parameter "fileName".
    public interface IFileInfoWrapper
    {
        string Name { get; }

        string FullName { get; }

        string Extension { get; }

        long Length { get; }

        DateTime LastModified { get; }

        Stream OpenRead();
    }
}
