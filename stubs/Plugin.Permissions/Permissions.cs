// Stand-in for Plugin.Permissions: the host grants what is asked (a desktop has no runtime permission prompt);
// results the activity forwards complete the requests that wait for them.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content.PM;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Location,
        Storage,
    }

    public enum PermissionStatus
    {
        Denied,
        Granted,
    }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    public class PermissionsImplementation
    {
        readonly Dictionary<Abstractions.Permission, PermissionStatus> statuses = new Dictionary<Abstractions.Permission, PermissionStatus>();

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Abstractions.Permission permission)
            => Task.FromResult(statuses.TryGetValue(permission, out var s) ? s : PermissionStatus.Denied);

        public Task<Dictionary<Abstractions.Permission, PermissionStatus>> RequestPermissionsAsync(params Abstractions.Permission[] permissions)
        {
            foreach (var p in permissions)
                statuses[p] = PermissionStatus.Granted;
            return Task.FromResult(permissions.ToDictionary(p => p, p => statuses[p]));
        }

        /// <summary>
        /// Empty here. The Plugin.Permissions library uses these forwarded results to finish a
        /// waiting RequestPermissionsAsync, while this stub's requests finish at once.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}
