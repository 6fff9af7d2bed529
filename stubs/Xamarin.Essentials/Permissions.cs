// Stands in for Xamarin.Essentials' Permissions (the served package throws on this platform):
// there is no user to ask here, so every permission the app asks for is granted.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Denied,
        Granted,
    }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public abstract class BasePermission { }

        public class StorageWrite : BasePermission { }
        public class StorageRead : BasePermission { }
        public class Camera : BasePermission { }
        public class Microphone : BasePermission { }
        public class Photos : BasePermission { }
        public class LocationWhenInUse : BasePermission { }
    }
}
