/*
 * Data contracts for a device's app state: its database files, queued items, logs, current user
 * and notification token, plus the server-set ping and info intervals. Each of DeviceDbFile,
 * DeviceQueueItem and DeviceApp has a FromInterface method. It copies the same-named properties of
 * any implementation of the matching interface into a new instance of the concrete contract type.
 * DeviceAppInfo holds lists of these concrete types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SOLRIFEN.Model.Interafces;
using SOLRIFEN.Model.Interfaces;
using SOLRIFEN.Tools;
using SQLite;

namespace SOLRIFEN.Model.DeviceManagementService
{
    [DataContract(Namespace = "http://www.brirerio.com/mobiserver/servicecontext")]
    public class DeviceDbFile : IDeviceDbFile
    {
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public DateTime? FileDate { get; set; }
        [DataMember]
        public int FileSize { get; set; }

        /// <summary>
        /// Tool.SetProperties copies a property only when its type is assignable to the target's. A
        /// property of a different type is left at its default.
        /// </summary>
        public static DeviceDbFile FromInterface(IDeviceDbFile obj)
        {
            var i = new DeviceDbFile();
            Tool.SetProperties(obj, i);
            return i;
        }
    }

    [DataContract(Namespace = "http://www.brirerio.com/mobiserver/servicecontext")]
    public class DeviceQueueItem : IDeviceQueueItem
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public string QueueType { get; set; }
        [DataMember]
        public string Name { get; set; }

        public static DeviceQueueItem FromInterface(IDeviceQueueItem obj)
        {
            var i = new DeviceQueueItem();
            Tool.SetProperties(obj, i);
            return i;
        }
    }

    [DataContract(Namespace = "http://www.brirerio.com/mobiserver/servicecontext")]
    public class DeviceApp : IDeviceApp
    {
        [DataMember]
        public string AppName { get; set; }
        [DataMember]
        public string BundleId { get; set; }
        [DataMember]
        public string Version { get; set; }

        public static DeviceApp FromInterface(IDeviceApp obj)
        {
            var i = new DeviceApp();
            Tool.SetProperties(obj, i);
            return i;
        }
    }

    [DataContract(Namespace = "http://www.brirerio.com/mobiserver/servicecontext")]
    public class DeviceAppInfo : IDeviceAppInfo
    {
        [DataMember]
        public List<DeviceDbFile> DbFiles { get; set; }
        [DataMember]
        public DeviceUser CurrentUser { get; set; }
        [DataMember]
        public List<DeviceQueueItem> Queue { get; set; }
        [DataMember]
        public List<DeviceLog> Logs { get; set; }
        [DataMember]
        public string DeviceNotificationToken { get; set; }
        [DataMember]
        public string AppName { get; set; }
        [DataMember]
        public string BundleId { get; set; }
        [DataMember]
        public string AppVersion { get; set; }
    }

    /// <summary>How often the device pings and sends its app info; set by the server.</summary>
    [DataContract(Namespace = "http://www.brirerio.com/mobiserver/servicecontext")]
    public class DeviceIntervalInfo
    {
        /// <summary>
        /// Only the minute and second values are data members. The Ms properties are computed on
        /// read and are not serialized.
        /// </summary>
        [DataMember]
        public int DeviceInfoIntervalInMinutes { get; set; }
        [DataMember]
        public int DevicePingIntervalInSeconds { get; set; }

        /// <summary>
        /// Converts minutes to milliseconds, for example 5 × 60 × 1000 = 300000. The result stays
        /// within int range for up to 35791 minutes.
        /// </summary>
        public int DeviceInfoIntervalInMs => DeviceInfoIntervalInMinutes * 60 * 1000;
        /// <summary>
        /// Converts seconds to milliseconds, for example 30 gives 30000. The result stays within
        /// int range for up to 2147483 seconds.
        /// </summary>
        public int DevicePingIntervalInMs => DevicePingIntervalInSeconds * 1000;
    }
}
