namespace PrivoDex.AutomationLib
{
    /// <summary>
    /// Content descriptions set on views so UI tests can find them.
    /// </summary>
    public static class AutomationIds
    {
        public const string ChannelFeedItemDetailView = "ChannelFeedItemDetailView";

        public const string ChannelThumbnail = "ChannelThumbnail";
    }
}
