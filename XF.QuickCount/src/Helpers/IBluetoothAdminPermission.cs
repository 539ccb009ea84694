/*
 * Platform hook to check or request Bluetooth admin permission asynchronously.
 */
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace XF.QuickCount.Helpers
{
    public interface IBluetoothAdminPermission
    {
        Task<PermissionStatus> CheckStatusAsync();
        Task<PermissionStatus> RequestAsync();
    }

}
