/*
 * Kinds of media an attachment can hold; SimplePostMediaBlock accepts only Video.
 */
namespace PrivoDex.Core.Models.ValueObjects
{
    public enum MediaAttachmentType
    {
        Image,
        Video,
        Document
    }
}
