/*
 * Settings supplied as remote config: theme colors, Cognito sign-in settings, feature switches for
 * following, posting, commenting, liking and social sign-in, the feed layout and an analytics
 * tracker id.
 */
using PrivoDex.Core.ApiLib.Services;

namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public interface IAppRemoteConfig
    {
        IAppColorTheme Colors { get; }

        IAwsCognitoIdentityServiceConfig AwsCognitoIdentity { get; }

        string PrivacyStatementUrl { get; }

        bool IsInviteOnlyMode { get; }

        bool IsFollowingEnabled { get; }

        bool IsPostToFeedEnabled { get; }

        bool IsCommentingEnabled { get; }

        bool IsLikeEnabled { get; }

        bool IsSocialSignInEnabled { get; }

        /// <summary>
        /// This is typed as int rather than the DefaultAppStartupView enum, so callers must cast
        /// it.
        /// </summary>
        int DefaultAppStartupView { get; }

        FeedCardSize FeedCardSize { get; }

        string GoogleAnalyticsTrackerId { get; }

        string GetRemoteAssetUrl(string fileName);
    }
}
