/*
 * Requests one or several Xamarin.Essentials permissions with a prompt title and message, and
 * reports through a bool whether access was obtained.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PrivoDex.Core.ApiLib.Utilities
{
    public interface IPermissionsManager
    {
        Task<bool> TryGetPermission(
            IEnumerable<Permissions.BasePermission> permissions,
            string promptTitle,
            string promptMessage);

        Task<bool> TryGetPermission(
            Permissions.BasePermission permission,
            string promptTitle,
            string promptMessage);
    }
}
