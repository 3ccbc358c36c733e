/*
 * Uploads media attachments through a queue and waits for the server to finish processing them,
 * tracking progress and state on each attachment. Upload messages reset an attachment and enqueue
 * it. The queue processor then uploads the local file, deletes it, and polls the server until a
 * usable full image or video stream appears. Going offline cancels the queue and marks the drained
 * items as failed, and a Cancelled state set elsewhere is checked between stages.
 */
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Network;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Controllers
{
    public class MediaAttachmentController
    {
        private readonly ILogger _logger;
        private readonly IMessageBroker _messageBroker;
        private readonly IPlatformServices _platformServices;
        private readonly IMediaAttachmentService _mediaAttachmentService;
        private readonly IQueueProcessor<IMediaAttachment> _mediaAttachmentProcessor;
        private readonly INetworkStatusController _networkStatusController;

        /// <summary>
        /// Polling makes up to 61 requests (attempts 0 through 60) with a 1-second delay between
        /// them, so processing is waited on for at least about a minute before failing.
        /// </summary>
        private static readonly int MediaAttachmentProcessingMaxAttempts = 60;
        private static readonly TimeSpan MediaAttachmentProcessingAttemtDelay = TimeSpan.FromSeconds(1);

        public MediaAttachmentController(
            ILogManager logManager,
            IMessageBroker messageBroker,
            IPlatformServices platformServices,
            IMediaAttachmentService mediaAttachmentService,
            IQueueProcessor<IMediaAttachment> queueProcessor,
            INetworkStatusController networkStatusController)
        {
            _logger = logManager.GetLog("/Library/TeamCity2/buildAgent/work/a8b8a4f0e781b25f/Core/Controllers/MediaAttachmentController.cs");
            _messageBroker = messageBroker;
            _platformServices = platformServices;
            _mediaAttachmentService = mediaAttachmentService;
            _mediaAttachmentProcessor = queueProcessor;
            _networkStatusController = networkStatusController;

            // The constructor wires all three handlers, so one instance serves every upload for as
            // long as it lives.
            _messageBroker.Subscribe<UploadMediaAttachmentMessage>(UploadMediaAttachmentMessage_Handler);
            _mediaAttachmentProcessor.SetProcessor(ProcessMediaAttachment);
            _networkStatusController.NetworkStatusChanged += NetworkStatusController_NetworkStatusChanged;
        }

        /// <summary>
        /// The network event holds a reference to this instance, so the unsubscribe here only runs
        /// once that subscription no longer keeps it alive.
        /// </summary>
        ~MediaAttachmentController()
        {
            _networkStatusController.NetworkStatusChanged -= NetworkStatusController_NetworkStatusChanged;
        }

        private void UploadMediaAttachmentMessage_Handler(UploadMediaAttachmentMessage message)
        {
            // Re-enqueuing a failed attachment works because its state is reset to NotStarted,
            // which is the only state the processor will upload.
            message.MediaAttachment.UploadProgress = 0;
            message.MediaAttachment.UploadState = MediaAttachmentUploadState.NotStarted;
            _mediaAttachmentProcessor.Enqueue(message.MediaAttachment);
        }

        private async Task ProcessMediaAttachment(IMediaAttachment attachment, CancellationTokenSource cancellationTokenSource)
        {
            if (attachment.UploadState == MediaAttachmentUploadState.Cancelled)
            {
                _logger.Debug($"MediaAttachment LocalSourceUri: {attachment.LocalSourceUri} has been cancelled");
                // A cancelled attachment never uploads, but its local file is still removed.
                _platformServices.FileLoader.DeleteFile(attachment.LocalSourceUri.LocalPath);
                return;
            }

            // Attachments already in progress, complete, failed or processing are skipped, so
            // duplicate queue entries do nothing.
            if (attachment.UploadState != MediaAttachmentUploadState.NotStarted)
            {
                _logger.Debug($"Skipping MediaAttachment LocalSourceUri: {attachment.LocalSourceUri}, UploadState: {attachment.UploadState}");
                return;
            }

            var uploaded = await UploadMediaAttachment(attachment, cancellationTokenSource.Token);
            // The local file is deleted whatever the upload result, so a failed upload cannot be
            // retried from this file.
            _platformServices.FileLoader.DeleteFile(attachment.LocalSourceUri.LocalPath);

            // Cancellation is checked before the failure result because a cancelled upload usually
            // returns false as well.
            if (attachment.UploadState == MediaAttachmentUploadState.Cancelled)
            {
                _logger.Debug($"MediaAttachment LocalSourceUri: {attachment.LocalSourceUri} upload cancelled");
                return;
            }

            if (!uploaded)
            {
                _logger.Debug($"MediaAttachment LocalSourceUri: {attachment.LocalSourceUri} upload failed");
                attachment.UploadState = MediaAttachmentUploadState.Failed;
                return;
            }
            _logger.Debug($"MediaAttachment LocalSourceUri: {attachment.LocalSourceUri} successfully uploaded");

            var processed = await AwaitMediaAttachmentProcessing(attachment, cancellationTokenSource.Token);
            if (attachment.UploadState == MediaAttachmentUploadState.Cancelled)
            {
                _logger.Debug($"MediaAttachment LocalSourceUri: {attachment.LocalSourceUri} processing cancelled");
                return;
            }

            if (!processed)
            {
                _logger.Debug($"MediaAttachment LocalSourceUri: {attachment.LocalSourceUri} awaiting processing completion expired");
                attachment.UploadState = MediaAttachmentUploadState.Failed;
                return;
            }
            _logger.Debug($"MediaAttachment LocalSourceUri: {attachment.LocalSourceUri} successfully processed");

            attachment.UploadState = MediaAttachmentUploadState.Complete;
        }

        private void NetworkStatusController_NetworkStatusChanged(object sender, ApiLib.Events.NetworkStatusEventArgs e)
        {
            if (e.NewStatus == NetworkStatus.Offline)
            {
                // Items still in the queue are marked Failed; the meaning of CancelProcessing's
                // return comes from the queue processor.
                var drained = _mediaAttachmentProcessor.CancelProcessing();
                foreach (var item in drained)
                {
                    item.UploadState = MediaAttachmentUploadState.Failed;
                }
            }
        }

        private async Task<bool> UploadMediaAttachment(IMediaAttachment attachment, CancellationToken cancellationToken)
        {
            _logger.Debug($"MediaAttachment LocalSourceUri: {attachment.LocalSourceUri} is being uploaded");
            attachment.UploadState = MediaAttachmentUploadState.InProgress;
            // Progress callbacks write straight to the attachment, and the remote id is kept for
            // the polling stage.
            switch (attachment.MediaType)
            {
                case MediaAttachmentType.Image:
                    var imageSource = await _mediaAttachmentService.CreateImageSource(
                        attachment.LocalSourceUri.LocalPath,
                        progress => { attachment.UploadProgress = progress; },
                        cancellationToken);
                    if (imageSource == null) return false;
                    attachment.RemoteSourceId = imageSource.Id;
                    return true;
                case MediaAttachmentType.Video:
                    var videoSource = await _mediaAttachmentService.CreateVideoSource(
                        attachment.LocalSourceUri.LocalPath,
                        progress => { attachment.UploadProgress = progress; },
                        cancellationToken);
                    if (videoSource == null) return false;
                    attachment.RemoteSourceId = videoSource.Id;
                    return true;
            }
            // Media types other than image or video count as a failed upload.
            return false;
        }

        private async Task<bool> AwaitMediaAttachmentProcessing(IMediaAttachment attachment, CancellationToken cancellationToken)
        {
            _logger.Debug($"MediaAttachment LocalSourceUri: {attachment.LocalSourceUri} is being processed");
            attachment.UploadState = MediaAttachmentUploadState.Processing;
            switch (attachment.MediaType)
            {
                case MediaAttachmentType.Image:
                    var imageSourceDTO = await _loopWhileImageSource(attachment, 0);
                    // Success for images means the server has a full-size rendition; the thumbnail
                    // may still be null.
                    if (imageSourceDTO?.GetFull() == null) return false;
                    attachment.RemoteSourceThumbnailUrl = imageSourceDTO.GetLargestThumbnail()?.Url;
                    attachment.RemoteSourceUrl = imageSourceDTO.GetFull()?.Url;
                    return true;
                case MediaAttachmentType.Video:
                    var videoSourceDTO = await _loopWhileVideoSource(attachment, 0);
                    if (videoSourceDTO?.GetLargestMediaSourceStream() == null) return false;
                    // With no preview still, the thumbnail source id falls back to its type's
                    // default value.
                    attachment.RemoteSourceThumbnailSourceId = videoSourceDTO.PreviewStillSource?.Id ?? default;
                    attachment.RemoteSourceThumbnailUrl = videoSourceDTO.PreviewStillSource?.GetLargestThumbnail()?.Url;
                    attachment.RemoteSourceUrl = videoSourceDTO.GetLargestMediaSourceStream()?.Url;
                    return true;
            }
            return false;

            async Task<ImageSourceDTO> _loopWhileImageSource(IMediaAttachment target, int attempts)
            {
                // Each round checks cancellation first, so a cancel stops polling within about one
                // delay.
                if (target.UploadState == MediaAttachmentUploadState.Cancelled) return null;
                var imageSourceDTO = await _mediaAttachmentService.GetImageSource(target.RemoteSourceId, cancellationToken);
                // The first response with a full rendition ends the loop; the last response is
                // returned even when incomplete, and the caller's GetFull check then fails it.
                if (imageSourceDTO.GetFull() != null) return imageSourceDTO;
                if (attempts == MediaAttachmentProcessingMaxAttempts) return imageSourceDTO;
                await Task.Delay(MediaAttachmentProcessingAttemtDelay);
                // Each retry recurses one level deeper, so the await chain grows to at most 61
                // frames.
                imageSourceDTO = await _loopWhileImageSource(target, attempts + 1);
                return imageSourceDTO;
            }

            async Task<MediaBlockSourceDTO> _loopWhileVideoSource(IMediaAttachment target, int attempts)
            {
                if (target.UploadState == MediaAttachmentUploadState.Cancelled) return null;
                var videoSourceDTO = await _mediaAttachmentService.GetVideoSource(target.RemoteSourceId, cancellationToken);
                // Same polling rules as for images, but finished means a media stream is
                // available.
                if (videoSourceDTO.GetLargestMediaSourceStream() != null) return videoSourceDTO;
                if (attempts == MediaAttachmentProcessingMaxAttempts) return videoSourceDTO;
                await Task.Delay(MediaAttachmentProcessingAttemtDelay);
                videoSourceDTO = await _loopWhileVideoSource(target, attempts + 1);
                return videoSourceDTO;
            }
        }
    }
}
