/*
 * Works out which platform permissions a media pick needs from its source and media types. The
 * request and its prompt text go to the IPermissionsManager on the main thread. The caller's Task
 * carries the manager's answer through a TaskCompletionSource, because the task from
 * InvokeOnMainThreadAsync is not returned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using static Xamarin.Essentials.Permissions;
using MvvmCross;

namespace PrivoDex.Core.Utilities
{
    public static class MediaPickerPermissionsHelper
    {
        public static Task<bool> CheckPermissionsGranted(MediaPickerSource source,
            IEnumerable<MediaPickerMediaType> mediaTypes)
        {
            var tcs = new TaskCompletionSource<bool>();

            // The title is read on the calling thread before the work is sent to the main thread.
            var promptTitle = LocalizationResources.PermissionRequiredAlertTitle;

            InvocationHelper.InvokeOnMainThreadAsync(async () =>
            {
                var mediaPickerPermissions = new List<BasePermission>();
                string promptMessage;

                // Video from the camera needs everything a photo from the camera needs, plus the
                // microphone.
                if (source == MediaPickerSource.Camera && mediaTypes.Contains(MediaPickerMediaType.Video))
                {
                    // Requires access to the camera, microphone and saving (StorageWrite) video files to the photo gallery.
                    // If media library is opened from camera then it also requires read access.
                    mediaPickerPermissions.Add(new Camera());
                    mediaPickerPermissions.Add(new Microphone());
                    mediaPickerPermissions.Add(new Photos());
                    mediaPickerPermissions.Add(new StorageWrite());
                    mediaPickerPermissions.Add(new StorageRead());

                    promptMessage = LocalizationResources.VideoCameraPermissionRequiredAlertMessage;
                }
                else if (source == MediaPickerSource.Camera)
                {
                    // Requires access to the camera and saving (StorageWrite) images to the photo gallery.
                    // If media library is opened from camera then it also requires read access.
                    mediaPickerPermissions.Add(new Camera());
                    mediaPickerPermissions.Add(new Photos());
                    mediaPickerPermissions.Add(new StorageWrite());
                    mediaPickerPermissions.Add(new StorageRead());

                    promptMessage = LocalizationResources.CameraPermissionRequiredAlertMessage;
                }
                else
                {
                    // Requires access to the either the library (Photos) or just reading (StorageRead) from gallery.
                    mediaPickerPermissions.Add(new Photos());
                    mediaPickerPermissions.Add(new StorageRead());

                    promptMessage = LocalizationResources.LibraryPermissionRequiredAlertMessage;
                }

                // The manager is resolved when the request runs, and its boolean is passed through
                // unchanged.
                try
                {
                    var permissionsGranted = await Mvx.IoCProvider.Resolve<IPermissionsManager>().TryGetPermission(mediaPickerPermissions, promptTitle, promptMessage);
                    tcs.SetResult(permissionsGranted);
                }
                catch (System.Exception ex)
                {
                    tcs.SetException(ex);
                }
            });

            return tcs.Task;
        }
    }
}
