using System;
using System.Runtime.Serialization;
using SOLRIFEN.Model.Enums;
using SQLite;

namespace SOLRIFEN.Model.DeviceManagementService
{
    /// <summary>A device log entry, kept in table DeviceLog and sent with the app info.</summary>
    [DataContract(Namespace = "http://www.brirerio.com/mobiserver/servicecontext")]
    public class DeviceLog
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public TimeSpan Duration { get; set; }
        [DataMember]
        public string Content { get; set; }
        [DataMember]
        public DeviceLogLevel Severity { get; set; }
        [DataMember]
        public string MethodName { get; set; }
    }
}
