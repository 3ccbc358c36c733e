// Stand-in for Xamarin.Essentials (platform-neutral part): Permissions. A permission is Unknown until
// requested; a request answers with RequestResult (default Granted, as if the user tapped "Allow") and
// the answer is remembered for the rest of the run.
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

        /// <summary>What the simulated user answers to a permission request.</summary>
        public static PermissionStatus RequestResult { get; set; } = PermissionStatus.Granted;

        /// <summary>Sets the remembered status of permission T (for tests and the phone stand-in).</summary>
        public static void SetStatus<TPermission>(PermissionStatus status) where TPermission : BasePermission
        {
            lock (Statuses) Statuses[typeof(TPermission)] = status;
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();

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
                        Statuses[GetType()] = status = RequestResult;
                    return Task.FromResult(status);
                }
            }

            public virtual void EnsureDeclared()
            {
            }

            public virtual bool ShouldShowRationale() => false;
        }

        public class Camera : BasePermission { }

        public class Microphone : BasePermission { }

        public class Photos : BasePermission { }

        public class Media : BasePermission { }

        public class StorageRead : BasePermission { }

        public class StorageWrite : BasePermission { }

        public class LocationWhenInUse : BasePermission { }
    }
}
