using System;
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    /// <summary>
    /// Remote app settings: feature switches, feed card size, a startup view number, store and
    /// privacy links, an analytics tracker id, colour strings for the app and sign-in screens, and
    /// nested AWS settings.
    /// </summary>
    public class AppRemoteConfigDTO
    {
        public Guid Id { get; set; }
        public string PrivacyStatementUrl { get; set; }
        public bool IsInviteOnlyMode { get; set; }
        public bool IsFollowingEnabled { get; set; }
        public bool IsPostToFeedEnabled { get; set; }
        public bool IsCommentingEnabled { get; set; }
        public bool IsLikeEnabled { get; set; }
        public bool IsSocialSignInEnabled { get; set; }
        public FeedCardSize FeedCardSize { get; set; }
        public int DefaultAppStartupView { get; set; }
        public string UniAppStoreUrl { get; set; }
        public string GoogleAnalyticsTrackerId { get; set; }
        public string AppPrimaryColor { get; set; }
        public string AppPrimaryContrastColor { get; set; }
        public string AuthBackgroundColor { get; set; }
        public string AuthBackgroundContrastColor { get; set; }
        public string AuthButtonColor { get; set; }
        public string AuthButtonContrastColor { get; set; }
        /// <summary>
        /// Nothing here creates the nested object, so it stays null unless the source supplies it.
        /// </summary>
        public AwsRemoteConfigDTO AwsConfig { get; set; }
    }
}
