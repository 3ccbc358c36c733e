/*
 * Builds the two configurations that core web services are created from. Both take the app id from
 * static config and the library id from the content scope constraint. They differ only in base
 * URL: the secure configuration uses ApiBaseUrl and the plain one uses NoAuthApiBaseUrl.
 */
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Utilities;
using System;

namespace PrivoDex.Core.Services
{
    public class ContentLibraryWebServiceConfigurationFactory : ICoreWebServiceConfigurationFactory<IContentLibraryWebServiceConfiguration>
    {
         readonly IAppContentScopeConstraint _contentScopeConstraint;
                readonly IAppConfigManager _appConfigManager;

        public ContentLibraryWebServiceConfigurationFactory(IAppConfigManager appConfigManager, IAppContentScopeConstraint contentScopeConstraint)
        {
            _contentScopeConstraint = contentScopeConstraint;
            _appConfigManager = appConfigManager;
        }

        public IContentLibraryWebServiceConfiguration CreateSecureServiceConfiguration()
        {
            return new ServiceConfiguration(_appConfigManager.StaticConfig.UniAppId, _appConfigManager.StaticConfig.ApiBaseUrl, _contentScopeConstraint);
        }

        public IContentLibraryWebServiceConfiguration CreateServiceConfiguration()
        {
            return new ServiceConfiguration(_appConfigManager.StaticConfig.UniAppId , _appConfigManager.StaticConfig.NoAuthApiBaseUrl, _contentScopeConstraint);
        }

        /// <summary>
        /// Keeps the base URL and app id as they were at creation, but holds the constraint itself
        /// rather than a copy of its library id.
        /// </summary>
        class ServiceConfiguration : IContentLibraryWebServiceConfiguration
        {
             readonly IAppContentScopeConstraint _contentScopeConstraint;

            public ServiceConfiguration(Guid uniAppId, string apiBaseUrl, IAppContentScopeConstraint contentScopeConstraint)
            {
                UniAppId = uniAppId;
                ApiBaseUrl = apiBaseUrl;
                _contentScopeConstraint = contentScopeConstraint;
            }

            /// <summary>
            /// Read from the constraint on every access, so a change of content library shows up in
            /// existing configurations without rebuilding them.
            /// </summary>
            public Guid LibraryId => _contentScopeConstraint.ContentLibraryId;
            public string ApiBaseUrl { get; set; }
            public Guid UniAppId { get; set; }
        }
    }
}
