/*
 * Reports a device's platform, OS string, battery percentage, memory in megabytes as a decimal,
 * and its connection type as a string.
 */
using SOLRIFEN.Model.Enums;

namespace SOLRIFEN.Model.Interafces
{
    public interface IDeviceStatusInfo
    {
        DevicePlatformType PlatformType { get; set; }
        string OS { get; set; }
        int BatteryStateInPercent { get; set; }
        decimal MemoryInMegaBytes { get; set; }
        string ConnectionType { get; set; }
    }
}
