/*
 * Describes a stored file by its name, an optional date and an int size.
 */
using System;


namespace SOLRIFEN.Model.Interafces
{
    public interface IDeviceDbFile
    {
        string FileName { get; set; }
        DateTime? FileDate { get; set; }
        int FileSize { get; set; }
    }
}
