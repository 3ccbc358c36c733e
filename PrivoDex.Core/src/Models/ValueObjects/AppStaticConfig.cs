/*
 * Plain settable holder for the static app configuration: API endpoints, limits, app mode, fonts,
 * branding text and ids, plus interfaces for each third-party service's settings. No member
 * computes or validates anything, so unset strings stay null, counts stay 0 and ids stay
 * Guid.Empty.
 */
using System;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Services;

namespace PrivoDex.Core.Models.ValueObjects
{
    // The "config" section of app.config.json; the service sections are attached by AppConfigManager.
    internal class AppStaticConfig : IAppStaticConfig
    {
        public IAirshipConfig Airship { get; set; }
        public IAppCenterConfig AppCenter { get; set; }
        public ISyslogConfig Syslog { get; set; }
        public IBranchIoConfig BranchIo { get; set; }
        public IAwsS3ClientConfig AwsS3 { get; set; }
        public int PersistentStoreSchemaVersion { get; set; }
        public string ApiBaseUrl { get; set; }
        public string NoAuthApiBaseUrl { get; set; }
        public string NetworkCheckUrl { get; set; }
        public int FeedItemLimit { get; set; }
        public int SearchResultsLimit { get; set; }
        public string RemoteAssetsBaseUrl { get; set; }
        public string AppStoreInstallLinkBaseUrl { get; set; }
        public string CustomFontBaseUrl { get; set; }
        public string CustomFontName { get; set; }
        public AppFeatureModes AppMode { get; set; }
        public string FacebookGraphBaseUrl { get; set; }
        public string FacebookDialogBaseUrl { get; set; }
        /// <summary>
        /// Stays Guid.Empty unless it is assigned.
        /// </summary>
        public Guid UniAppId { get; set; }
        public Guid OrganisationAccountId { get; set; }
        public string OrgNavButtonText { get; set; }
        public string WelcomeScreenColor { get; set; }
        public string ClubTypeText { get; set; }
        public string FacebookSharingEnabled { get; set; }
    }
}
