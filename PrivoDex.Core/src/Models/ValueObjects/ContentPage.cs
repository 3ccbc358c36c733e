namespace PrivoDex.Core.Models.ValueObjects
{
    // A page of library content as the server names it (ContentPageDTO). The app reads pages as
    // ChannelFeedItem and ChannelFeedItemContent; UniAppService only names this type in an alias,
    // so it has no members.
    public class ContentPage
    {
    }
}
