/*
 * Lets editors reach the attachment behind both image and video blocks.
 */
namespace PrivoDex.Core.Models.ValueObjects
{
    public interface IAdvancedPostMediaBlock
    {
        IMediaAttachment MediaAttachment { get; }
    }
}
