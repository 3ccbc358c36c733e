/*
 * Size of cards in the feed, either default or large.
 */
namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public enum FeedCardSize
    {
        Default,
        Large,
        Normal = Default,
        Small = Default
    }
}
