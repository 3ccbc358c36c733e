/*
 * Horizontal alignment choices for channel feed item content: left, center or right.
 */
namespace PrivoDex.Core.Models.ValueObjects
{
    public enum ChannelFeedItemContentAligment
    {
        Left,
        Center,
        Right
    }
}
