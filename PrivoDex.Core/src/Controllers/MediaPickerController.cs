/*
 * Answers MediaPickerMessage requests with a MediaPickerResult. It checks permissions and source
 * availability, then opens the platform picker. Permission or availability failures come back as
 * error results with no dialog, while a failed pick also shows an alert to the user.
 */
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Utilities;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PrivoDex.Core.Controllers
{
    public class MediaPickerController
    {
        private readonly IPlatformServices _platformServices;

        public MediaPickerController(IMessageBroker messageBroker, IPlatformServices platformServices)
        {
            _platformServices = platformServices;

            messageBroker.RegisterResponder<MediaPickerMessage, MediaPickerResult>(new Responder<MediaPickerMessage, MediaPickerResult>(MediaPickerMessageHandler));
        }

        private async Task<MediaPickerResult> MediaPickerMessageHandler(MediaPickerMessage message)
        {
            // Permissions are checked for both the requested source and media types before
            // anything is shown.
            if (!await MediaPickerPermissionsHelper.CheckPermissionsGranted(message.Options.Source, message.Options.MediaTypes))
            {
                return new MediaPickerResult(message.Options, new MediaPickerError("Required permissions are not granted"));
            }

            // The availability check is skipped on virtual devices, so emulators go straight to
            // opening the picker.
            if (DeviceInfo.DeviceType != Xamarin.Essentials.DeviceType.Virtual && !_platformServices.MediaPicker.CanOpenMediaPicker(message.Options.Source))
            {
                return new MediaPickerResult(message.Options, new MediaPickerError("Unable to open requested source"));
            }

            var result = await _platformServices.MediaPicker.OpenMediaPicker(message.Options);

            // Failed picks alert the user, then return the same failed result so the sender can
            // still react to it.
            if (result.HasFailed)
            {
                _ = await _platformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogTitleUnableToAttach, result.Error.ErrorMessage, LocalizationResources.DialogButtonOk);
                return result;
            }

            return result;
        }
    }
}
