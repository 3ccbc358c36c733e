/*
 * Makes sure a set of Xamarin.Essentials permissions is granted. It checks each one, requests only
 * those not yet granted and records the status of any that are still refused. If every permission
 * ends up granted, it returns true. Otherwise it returns false, and when some refusal has a known
 * status it first asks the user whether to open the app's settings.
 */
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace PrivoDex.Core.Utilities
{
    public class PermissionsManager : IPermissionsManager
    {
        /// <summary>
        /// Permissions are checked and requested one at a time, in the order given, so the system
        /// prompts appear one after another.
        /// </summary>
        public async Task<bool> TryGetPermission(IEnumerable<BasePermission> permissions, string promptTitle,string promptMessage)
        {
            var pendingApprovals = new Dictionary<Type, PermissionStatus>();

            foreach (var permission in permissions)
            {
                var status = await permission.CheckStatusAsync();

                if (status == PermissionStatus.Granted)
                {
                    continue;
                }

                status = await permission.RequestAsync();

                if (status == PermissionStatus.Granted)
                {
                    continue;
                }

                // Refusals are keyed by the permission's runtime type. If two instances of the
                // same permission type are both refused, Add throws.
                pendingApprovals.Add(permission.GetType(), status);
            }

            // When every refusal has status Unknown, no dialog is shown and the method still
            // returns false.
            if (!pendingApprovals.Any())
            {
                return true;
            }

            else if (pendingApprovals.Values.Any(status => status != PermissionStatus.Unknown))
            {
                var platformServices = Mvx.IoCProvider.Resolve<IPlatformServices>();

                // The dialog uses the caller's title and message, with localized Settings and
                // Cancel buttons. It resolves to true when the user picks Settings.
                var userWantsSettings = await platformServices.DialogProvider.DisplayAlert(
                    promptTitle,
                    promptMessage,
                    LocalizationResources.DialogButtonSettings, 
                    LocalizationResources.DialogButtonCancel);

                if (userWantsSettings)
                {
                    // Opening settings does not change the result: false is returned, and any
                    // permission granted later is seen only by a later call.
                    platformServices.OpenSettings();
                }
            }

            return false;
        }

        /// <summary>
        /// Wraps the single permission in a list and delegates to the multi-permission overload.
        /// </summary>
        public Task<bool> TryGetPermission(BasePermission permission, string promptTitle, string promptMessage)
        {
            var permissions = new List<BasePermission> { permission };

            return TryGetPermission(permissions, promptTitle, promptMessage);
        }
    }
}
