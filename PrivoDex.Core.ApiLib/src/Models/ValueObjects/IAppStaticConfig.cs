/*
 * App settings: third-party service configs, API and network-check URLs, feed and search limits,
 * font and asset locations, and identity values.
 */
using System;
using PrivoDex.Core.ApiLib.Services;

namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public interface IAppStaticConfig
    {
        IAirshipConfig Airship { get; }

        IAppCenterConfig AppCenter { get; }

        ISyslogConfig Syslog { get; }

        IBranchIoConfig BranchIo { get; }

        IAwsS3ClientConfig AwsS3 { get; }

        /// <summary>
        /// Version number of the local persistent store schema.
        /// </summary>
        int PersistentStoreSchemaVersion { get; }

        string ApiBaseUrl { get; }

        string NoAuthApiBaseUrl { get; }

        string NetworkCheckUrl { get; }

	    int FeedItemLimit { get; }

	    int SearchResultsLimit { get; }

        string RemoteAssetsBaseUrl { get; }

        string AppStoreInstallLinkBaseUrl { get; }

        string CustomFontBaseUrl { get; }

        string CustomFontName { get; }

        AppFeatureModes AppMode { get; }

        /// <summary>
        /// The social network's graph API and sign-in dialog hosts that a post is shared through.
        /// </summary>
        string FacebookGraphBaseUrl { get; }

        string FacebookDialogBaseUrl { get; }

        /// <summary>
        /// Unlike the members above, this and the five members after it have setters, so these
        /// values can change after the config is created.
        /// </summary>
        Guid UniAppId { get; set; }

        Guid OrganisationAccountId { get; set; }

        string OrgNavButtonText { get; set; }

        string WelcomeScreenColor { get; set; }

        string ClubTypeText { get; set; }

        string FacebookSharingEnabled { get; set; }
    }
}
