/*
 * An enum for setting or removing a bookmark.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public enum BookmarkAction
    {
        SetBookmark,
        RemoveBookmark,
        Add = SetBookmark,
        Remove = RemoveBookmark
    }
}
