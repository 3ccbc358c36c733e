/*
 * Kind of post sent to a feed, with Default at value 0.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public enum PostToFeedType
    {
        Default,
        Text,
        Image,
        Video,
        Document
    }
}
