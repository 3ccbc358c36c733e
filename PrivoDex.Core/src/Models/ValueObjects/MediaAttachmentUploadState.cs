namespace PrivoDex.Core.Models.ValueObjects
{
    public enum MediaAttachmentUploadState
    {
        NotStarted,
        InProgress,
        // Uploaded; the server is still preparing the source.
        Processing,
        Complete,
        Failed,
        Cancelled
    }
}
