/*
 * Gives Xamarin.Essentials the list of Android permissions to check and request for this
 * permission type.
 */
using Xamarin.Essentials;
using XF.QuickCount.Helpers;

namespace XF.QuickCount.Droid.Helpers
{
    /// <summary>The Bluetooth permissions the Zebra printers need.</summary>
    public class BluetoothAdminPermission : Permissions.BasePlatformPermission, IBluetoothAdminPermission
    {
        /// <summary>
        /// Both entries are flagged as runtime permissions, so Essentials asks the user for each
        /// one.
        /// </summary>
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new[]
        {
            (Android.Manifest.Permission.Bluetooth, true),
            (Android.Manifest.Permission.BluetoothAdmin, true)
        };
    }
}
