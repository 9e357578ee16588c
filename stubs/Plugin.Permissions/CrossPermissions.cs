// Stand-in for Plugin.Permissions (not served by the registry): the device's permission prompts.
// A permission is Unknown until asked; the device grants it on request unless a test has set
// RefuseRequests, which also stands for a permission the user has since taken back.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Camera, Location }

    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }
}

namespace Plugin.Permissions
{
    public class CrossPermissions
    {
        public static CrossPermissions Current { get; } = new CrossPermissions();

        private readonly Dictionary<Permission, PermissionStatus> _statuses = new Dictionary<Permission, PermissionStatus>();

        public bool RefuseRequests { get; set; }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
            Task.FromResult(RefuseRequests ? PermissionStatus.Denied : _statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
                results[permission] = _statuses[permission] = RefuseRequests ? PermissionStatus.Denied : PermissionStatus.Granted;
            return Task.FromResult(results);
        }
    }
}
