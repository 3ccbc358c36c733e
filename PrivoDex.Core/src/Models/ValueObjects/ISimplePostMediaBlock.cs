namespace PrivoDex.Core.Models.ValueObjects
{
    // A simple-post block that carries a media attachment, whether image or video.
    public interface ISimplePostMediaBlock
    {
        IMediaAttachment MediaAttachment { get; }
    }
}
