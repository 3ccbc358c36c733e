using System;
using System.ComponentModel;

namespace PrivoDex.Core.Models.ValueObjects
{
    // A picked local file on its way to becoming a remote image or video source.
    public interface IMediaAttachment : INotifyPropertyChanged
    {
        MediaAttachmentType MediaType { get; }

        Uri LocalSourceUri { get; set; }

        Uri PreviewThumbnailUri { get; }

        Uri PreviewUri { get; }

        int UploadProgress { get; set; }

        MediaAttachmentUploadState UploadState { get; set; }

        Guid RemoteSourceId { get; set; }

        Guid RemoteSourceThumbnailSourceId { get; set; }

        string RemoteSourceThumbnailUrl { get; set; }

        string RemoteSourceUrl { get; set; }
    }
}
