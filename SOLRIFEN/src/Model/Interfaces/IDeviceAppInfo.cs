/*
 * Describes the app state a device reports: its database files, current user, queued items, logs,
 * notification token, and the app's name, bundle id and version.
 */
using SOLRIFEN.Model.DeviceManagementService;
using System.Collections.Generic;

namespace SOLRIFEN.Model.Interfaces
{
    interface IDeviceAppInfo
    {
        List<DeviceDbFile> DbFiles { get; set; }
        DeviceUser CurrentUser { get; set; }
        List<DeviceQueueItem> Queue { get; set; }
        List<DeviceLog> Logs { get; set; }
        string DeviceNotificationToken { get; set; }
        string AppName { get; set; }
        string BundleId { get; set; }
        string AppVersion { get; set; }
    }
}
