/*
 * Builds service request URLs fluently. Path methods append segments to the inherited
 * UrlStringBuilder, and parameter methods add "name=value" entries to ParamsStrings. Both return
 * the same instance, so the order of calls is the order of the segments. Terminal methods such as
 * AsSummaryProjection, Comments, Likes and Bookmarks append their last part and return ToString(),
 * which ends the chain. Each call changes the builder's state, so reusing one instance for a
 * second URL carries over the earlier segments and parameters.
 */
using System;
using PrivoDex.Core.ApiLib.Utilities;

namespace PrivoDex.Core.Utilities
{
    internal class CoreApiServiceUrlBuilder : WebServiceApiUrlBuilderBase
    {
        public CoreApiServiceUrlBuilder(string baseUrl) : base(baseUrl)
        {
        }

        private CoreApiServiceUrlBuilder(string baseUrl, bool start) : base(baseUrl, start)
        {
        }

        /// <summary>
        /// Returns a separate instance from the same BaseUrl with the start flag set, so further
        /// calls must be chained on the returned builder, not on this one.
        /// </summary>
        public CoreApiServiceUrlBuilder Start()
        {
            return new CoreApiServiceUrlBuilder(BaseUrl, true);
        }

        /// <summary>
        /// Appends "/channels" and then "/contentPages" before any parameters. Example: terms
        /// "cat", a channel id and maxResults 20 add searchTerms=cat, channelId=&lt;guid&gt; and
        /// maxResults=20, with no authorId when the author is Guid.Empty.
        /// </summary>
        public CoreApiServiceUrlBuilder WithSearchCriteria(Models.ValueObjects.SearchCriteria searchCriteria, int maxResults = 0)
        {
            GetChannels();
            GetContentPages();

            // Empty search terms pass this check but are then dropped by WithParam.
            if (searchCriteria.SearchTerms != null)
            {
                WithParam("searchTerms", searchCriteria.SearchTerms);
            }

            if (searchCriteria.AuthorUserId != Guid.Empty)
            {
                WithParam("authorId", searchCriteria.AuthorUserId.ToString());
            }

            if (searchCriteria.ChannelId != Guid.Empty)
            {
                WithParam("channelId", searchCriteria.ChannelId.ToString());
            }

            // A zero or negative maxResults adds no parameter.
            if (maxResults > 0)
            {
                WithParam("maxResults", maxResults.ToString());
            }

            return this;
        }

        public CoreApiServiceUrlBuilder GetImageSources()
        {
            UrlStringBuilder.Append("/contentPages/blocks/imageSources");
            return this;
        }

        public CoreApiServiceUrlBuilder GetMediaSources()
        {
            UrlStringBuilder.Append("/contentPages/blocks/mediaSources");
            return this;
        }

        public CoreApiServiceUrlBuilder WithImageSource(Guid imageSourceId)
        {
            // Guid formatting gives the hyphenated lowercase form, e.g.
            // /contentPages/blocks/imageSources/0f8fad5b-d9cb-469f-a165-70867728950e.
            UrlStringBuilder.Append(string.Format("/contentPages/blocks/imageSources/{0}", imageSourceId));
            return this;
        }

        public CoreApiServiceUrlBuilder WithMediaSource(Guid mediaSourceId)
        {
            UrlStringBuilder.Append(string.Format("/contentPages/blocks/mediaSources/{0}", mediaSourceId));
            return this;
        }

        public CoreApiServiceUrlBuilder WithChannel(Guid channelId)
        {
            UrlStringBuilder.Append(string.Format("/channels/{0}", channelId));
            return this;
        }

        public CoreApiServiceUrlBuilder WithRecordingsChannel(Guid channelId)
        {
            // The id is placed under "/recordings", not "/channels".
            UrlStringBuilder.Append(string.Format("/recordings/{0}", channelId));
            return this;
        }

        public CoreApiServiceUrlBuilder GetChannels()
        {
            UrlStringBuilder.Append("/channels");
            return this;
        }

        public CoreApiServiceUrlBuilder GetContentPages()
        {
            UrlStringBuilder.Append("/contentPages");
            return this;
        }

        public CoreApiServiceUrlBuilder GetHistory()
        {
            UrlStringBuilder.Append("/history");
            return this;
        }
        
        public CoreApiServiceUrlBuilder WithContentPage(Guid contentPageId)
        {
            UrlStringBuilder.Append(string.Format("/contentPages/{0}", contentPageId));
            return this;
        }
        
        public CoreApiServiceUrlBuilder WithAppShareCode(string shareCode)
        {
            UrlStringBuilder.Append($"/appShares/{shareCode}");
            return this;
        }

        public CoreApiServiceUrlBuilder WithParam(string name, string value)
        {
            // Null or empty values are skipped so optional parameters simply vanish; duplicate
            // names are not checked, so a second call adds a second entry.
            if (string.IsNullOrEmpty(value))
            {
                return this;
            }

            ParamsStrings.Add(name + "=" + Uri.EscapeDataString(value));
            return this;
        }

        public CoreApiServiceUrlBuilder WithUser(Guid userId)
        {
            UrlStringBuilder.Append(string.Format("/users/{0}", userId));
            return this;
        }

        public CoreApiServiceUrlBuilder BlockUser(Guid userId)
        {
            UrlStringBuilder.Append(string.Format("/users/{0}/block", userId));
            return this;
        }

        public CoreApiServiceUrlBuilder CheckConfirmedUserExists(string email)
        {
            // The e-mail is inserted into the path as given.
            UrlStringBuilder.Append($"/users/{email}/exists");
            return this;
        }

        public CoreApiServiceUrlBuilder GetUsers()
        {
            UrlStringBuilder.Append("/users");
            return this;
        }

        public CoreApiServiceUrlBuilder GetStockImages()
        {
            UrlStringBuilder.Append("/stockimages");
            return this;
        }

        public CoreApiServiceUrlBuilder GetFollow()
        {
            UrlStringBuilder.Append("/follow");
            return this;
        }

        public CoreApiServiceUrlBuilder GetPassword()
        {
            UrlStringBuilder.Append("/password");
            return this;
        }

        public CoreApiServiceUrlBuilder GetProfile()
        {
            UrlStringBuilder.Append("/profile");
            return this;
        }

        public CoreApiServiceUrlBuilder GetMyProfile()
        {
            UrlStringBuilder.Append("/myprofile");
            return this;
        }

        public CoreApiServiceUrlBuilder WithPushNotificationOptOut(string pushNotificationChannelId)
        {
            UrlStringBuilder.Append("/pushnotificationoptout");
            // When the channel id is null or empty, only the path segment is added.
            return WithPushNotificationChannelParam(pushNotificationChannelId);
        }

        public CoreApiServiceUrlBuilder WithPushNotificationChannelParam(string pushNotificationChannelId)
        {
            WithParam("pushNotificationChannel", pushNotificationChannelId);
            return this;
        }

        public string AsSummaryProjection()
        {
            // Calling a projection method twice on one builder adds the projection parameter
            // twice.
            ParamsStrings.Add("projection=summary");
            return ToString();
        }

        public string AsFullProjection()
        {
            ParamsStrings.Add("projection=full");
            return ToString();
        }

        public string Comments(Guid siteId)
        {
            // These terminal methods use the singular "/contentPage/" segment, while the path
            // methods use "/contentPages".
            UrlStringBuilder.Append($"/contentPage/{siteId}/appComments");
            return ToString();
        }

        public string Likes(Guid siteId)
        {
            UrlStringBuilder.Append($"/contentPage/{siteId}/like");
            return ToString();
        }

        public string Unlikes(Guid siteId)
        {
            UrlStringBuilder.Append($"/contentPage/{siteId}/unlike");
            return ToString();
        }

        public string Bookmarks(Guid contentPageId)
        {
            UrlStringBuilder.Append($"/contentPage/{contentPageId}/bookmark");
            return ToString();
        }

        public CoreApiServiceUrlBuilder GetBookmarks()
        {
            UrlStringBuilder.Append($"/contentPages/bookmarks");
            return this;
        }

        public CoreApiServiceUrlBuilder ReportContentPage(Guid contentPageId)
        {
            UrlStringBuilder.Append($"/contentPage/{contentPageId}/report");
            return this;
        }
    }
}
