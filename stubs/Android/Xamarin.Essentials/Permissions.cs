// Stand-in for Xamarin.Essentials (platform-neutral part): Permissions. A permission is Unknown until
// requested; a request answers Granted (as if the user tapped "Allow") and the answer is remembered
// for the rest of the run.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4,
    }

    public static class Permissions
    {
        private static readonly Dictionary<Type, PermissionStatus> Statuses = new Dictionary<Type, PermissionStatus>();

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync()
            {
                lock (Statuses)
                    return Task.FromResult(Statuses.TryGetValue(GetType(), out var status) ? status : PermissionStatus.Unknown);
            }

            public virtual Task<PermissionStatus> RequestAsync()
            {
                lock (Statuses)
                {
                    if (!Statuses.TryGetValue(GetType(), out var status) || status == PermissionStatus.Unknown)
                        Statuses[GetType()] = status = PermissionStatus.Granted;
                    return Task.FromResult(status);
                }
            }
        }

        public class Camera : BasePermission { }

        public class Microphone : BasePermission { }

        public class Photos : BasePermission { }

        public class StorageRead : BasePermission { }

        public class StorageWrite : BasePermission { }
    }
}
