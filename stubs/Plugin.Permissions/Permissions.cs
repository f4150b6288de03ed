// Stand-in for the Plugin.Permissions package, which is not served here: the phone's permission
// store. The phone's user allows every request; only a test's own call to SetStatus refuses one.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Unknown,
        Camera,
        Storage
    }

    public enum PermissionStatus
    {
        Denied,
        Disabled,
        Granted,
        Restricted,
        Unknown
    }
}

namespace Plugin.Permissions
{
    public class CrossPermissions
    {
        readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();

        public static CrossPermissions Current { get; } = new CrossPermissions();

        public void SetStatus(Permission permission, PermissionStatus status) => statuses[permission] = status;

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
            Task.FromResult(statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown);

        /// <summary>
        /// Unlike the real plugin, this shows no system prompt, and a stored status other than
        /// Unknown comes back unchanged, even Denied.
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                if (!statuses.TryGetValue(permission, out var status) || status == PermissionStatus.Unknown)
                {
                    statuses[permission] = PermissionStatus.Granted;
                }
                results[permission] = statuses[permission];
            }
            return Task.FromResult(results);
        }
    }
}
