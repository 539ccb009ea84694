/*
 * Holds a device database file's name, size and optional date as settable properties, filled by
 * the constructor.
 */
using SOLRIFEN.Model.Interafces;
using System;

namespace Shell.Droid.Helpers
{
    public class DeviceDbInfo : IDeviceDbFile
    {
        public string FileName { get; set; }
        public DateTime? FileDate { get; set; }
        public int FileSize { get; set; }

        public DeviceDbInfo(string fileName, int fileSize, DateTime? fileDate)
        {
            this.FileName = fileName;
            this.FileDate = fileDate;
            this.FileSize = fileSize;
        }
    }
}
