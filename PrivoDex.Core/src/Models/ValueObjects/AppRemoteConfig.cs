/*
 * Holds the settings loaded as remote config: the colour theme, sign-in service settings, feature
 * switches, startup view, card size and a base URL that GetRemoteAssetUrl joins to file names.
 */
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Services;

namespace PrivoDex.Core.Models.ValueObjects
{
    internal class AppRemoteConfig : IAppRemoteConfig
    {
        public IAppColorTheme Colors { get; set; }
        public IAwsCognitoIdentityServiceConfig AwsCognitoIdentity { get; set; }
        public string PrivacyStatementUrl { get; set; }
        public bool IsInviteOnlyMode { get; set; }
        public bool IsFollowingEnabled { get; set; }
        public bool IsPostToFeedEnabled { get; set; }
        public bool IsCommentingEnabled { get; set; }
        public bool IsLikeEnabled { get; set; }
        public bool IsSocialSignInEnabled { get; set; }
        public int DefaultAppStartupView { get; set; }
        public FeedCardSize FeedCardSize { get; set; }
        public string GoogleAnalyticsTrackerId { get; set; }

        // Base of this device's remote assets: <assets>/<config id>/<platform>/<density>.
        public string RemoteAssetsBaseUrl { get; set; }

        public string GetRemoteAssetUrl(string fileName)
        {
            // Joins with one slash and no checks. A base "b" and "f.png" give "b/f.png". A base
            // that ends in a slash gives a doubled slash, and a null base gives "/f.png".
            return RemoteAssetsBaseUrl + "/" + fileName;
        }
    }
}
