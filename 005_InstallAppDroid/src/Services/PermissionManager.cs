/*
 * Checks the app's runtime permissions and asks for them only when one is not yet granted. Success
 * means every permission in the results came back granted.
 */
using System.Linq;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace InstallApp.Droid.Services
{
    /// <summary>
    /// The runtime permissions the app's manifest asks for (location for Bluetooth scans, camera,
    /// storage), checked and requested through Plugin.Permissions.
    /// </summary>
    public class PermissionManager : IPermissionManager
    {
        private static readonly Permission[] Permissions = { Permission.Location, Permission.Camera, Permission.Storage };

        public async Task<bool> CheckAndRequestPermissionsAsync()
        {
            // When all are already granted, no request is made and the user sees no prompt.
            if (CheckPermissions())
            {
                return true;
            }

            var results = await PermissionsImplementation.Current.RequestPermissionsAsync(Permissions);
            // Any status other than Granted, Denied included, gives false.
            return results.Values.All(status => status == PermissionStatus.Granted);
        }

        public bool CheckPermissions()
        {
            // Waits on each async check through Result, and All stops at the first permission not
            // granted.
            return Permissions.All(permission => PermissionsImplementation.Current.CheckPermissionStatusAsync(permission).Result == PermissionStatus.Granted);
        }
    }
}
