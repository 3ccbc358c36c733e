/*
 * Tracks one picked photo or video through its upload. It starts with the local file URI as both
 * preview URIs and a NotStarted state, and upload code then fills in remote ids and URLs. Setting
 * either remote URL to an absolute URI switches the matching preview to the remote copy and
 * announces it, so views move from the local file to the remote version. Progress, state and
 * remote fields raise PropertyChanged only when their values change.
 */
using PrivoDex.Core.ApiLib.Utilities.Platform;
using MvvmCross.ViewModels;
using System;
using System.Runtime.CompilerServices;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class MediaAttachment : MvxNotifyPropertyChanged, IMediaAttachment
    {
        private int _uploadProgress;
        private MediaAttachmentUploadState _uploadState;
        private Guid _remoteSourceId;
        private Guid _remoteSourceThumbnailSourceId;
        private string _remoteSourceThumbnailUrl;
        private string _remoteSourceUrl;

        public  MediaAttachment(MediaPickerMediaType mediaType, Uri localSourceUri)
        {
            // All three URIs start as the local file so previews can be shown before any upload
            // has happened.
            LocalSourceUri = localSourceUri;
            PreviewThumbnailUri = localSourceUri;
            PreviewUri = localSourceUri;
            UploadProgress = 0;
            UploadState = MediaAttachmentUploadState.NotStarted;

            // Photo maps to Image and Video to Video; any other picker type throws
            // ArgumentOutOfRangeException.
            switch (mediaType)
            {
                case MediaPickerMediaType.Photo:
                    MediaType = MediaAttachmentType.Image;
                    break;
                case MediaPickerMediaType.Video:
                    MediaType = MediaAttachmentType.Video;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public MediaAttachmentType MediaType { get; }

        /// <summary>
        /// Changing it later does not touch PreviewThumbnailUri or PreviewUri, which only the
        /// constructor and the remote URL setters write.
        /// </summary>
        public Uri LocalSourceUri { get; set; }

        /// <summary>
        /// Private setters: these two change only in the constructor and in the remote URL setters
        /// below, which raise their notifications by name.
        /// </summary>
        public Uri PreviewThumbnailUri { get; private set; }

        public Uri PreviewUri { get; private set; }

        public int UploadProgress
        {
            get { return _uploadProgress; }
            set
            {
                if (_uploadProgress == value) { return; }
                _uploadProgress = value;
                RaisePropertyChanged();
            }
        }

        public MediaAttachmentUploadState UploadState
        {
            get { return _uploadState; }
            set
            {
                if (_uploadState == value) { return; }
                _uploadState = value;
                RaisePropertyChanged();
            }
        }

        public Guid RemoteSourceId
        {
            get { return _remoteSourceId; }
            set
            {
                if (_remoteSourceId == value) { return; }
                _remoteSourceId = value;
                RaisePropertyChanged();
            }
        }

        public Guid RemoteSourceThumbnailSourceId
        {
            get { return _remoteSourceThumbnailSourceId; }
            set
            {
                if (_remoteSourceThumbnailSourceId == value) { return; }
                _remoteSourceThumbnailSourceId = value;
                RaisePropertyChanged();
            }
        }

        public string RemoteSourceThumbnailUrl
        {
            get { return _remoteSourceThumbnailUrl; }
            set
            {
                if(_remoteSourceThumbnailUrl == value) { return; }
                _remoteSourceThumbnailUrl = value;
                RaisePropertyChanged();
                // Only an absolute URI replaces the thumbnail preview. Null, empty or relative
                // values are still stored and announced but leave the previous preview, such as
                // the local file, in place.
                if (Uri.TryCreate(value, UriKind.Absolute, out Uri uri))
                {
                    this.PreviewThumbnailUri = uri;
                    RaisePropertyChanged(nameof(PreviewThumbnailUri));
                }
            }
        }

        public string RemoteSourceUrl
        {
            get { return _remoteSourceUrl; }
            set
            {
                if (_remoteSourceUrl == value) { return; }
                _remoteSourceUrl = value;
                RaisePropertyChanged();
                // Same rule for the full-size preview: only an absolute remote URL replaces the
                // local one.
                if (Uri.TryCreate(value, UriKind.Absolute, out Uri uri))
                {
                    this.PreviewUri = uri;
                    RaisePropertyChanged(nameof(PreviewUri));
                }
            }
        }
    }
}
