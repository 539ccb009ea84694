/*
 * Carries a device's platform, OS, battery level, memory and connection type as a serializable
 * data contract, and turns any IDeviceStatusInfo implementation into this concrete class.
 */
using SOLRIFEN.Model.Enums;
using SOLRIFEN.Model.Interafces;
using SOLRIFEN.Tools;
using System.Runtime.Serialization;

namespace SOLRIFEN.Model.DeviceManagementService
{
    [DataContract(Namespace = "http://www.brirerio.com/mobiserver/servicecontext", Name = "DeviceStatusInfo")]
    public class DeviceStatusInfo: IDeviceStatusInfo
    {
        [DataMember]
        public DevicePlatformType PlatformType { get; set; }
        [DataMember]
        public string OS { get; set; }
        [DataMember]
        public int BatteryStateInPercent { get; set; }
        [DataMember]
        public decimal MemoryInMegaBytes { get; set; }
        [DataMember]
        public string ConnectionType { get; set; }

        /// <summary>
        /// Creates an empty instance, passes the source and that instance to Tool.SetProperties,
        /// then returns the instance.
        /// </summary>
        public static DeviceStatusInfo FromInterface(IDeviceStatusInfo obj)
        {
            DeviceStatusInfo i = new DeviceStatusInfo();
            Tool.SetProperties(obj, i);
            return i;
        }
    }
}
