/*
 * A fluent builder for backend addresses that adds fixed path segments and query parameters to
 * state held by the base builder. Start gives a fresh started instance, and every other method
 * changes that instance and returns it so calls can be chained. Path segments go into
 * UrlStringBuilder in call order, and each parameter is added to ParamsStrings as one "name=value"
 * entry.
 */
using System;
using PrivoDex.Core.ApiLib.Utilities;

namespace PrivoDex.Core.Utilities
{
    /// <summary>
    /// A helper class meant for building the Lordalix Api Uni App Urls
    /// </summary>
    public class UniAppApiUrlBuilder : WebServiceApiUrlBuilderBase
    {
        /// <summary>
        /// Constructs a UniAppApiUrlBuilder
        /// </summary>
        /// <param name="baseUrl">The base url for the urls to be built</param>
        public UniAppApiUrlBuilder(string baseUrl) : base(baseUrl)
        {
        }

        /// <summary>
        /// Private constructor allowing the building of uri from a started configuration
        /// </summary>
        /// <param name="baseUrl">The base url for the urls to be built</param>
        /// <param name="start">Indicates if the uri must be started or not</param>
        private UniAppApiUrlBuilder(string baseUrl, bool start) : base(baseUrl, start)
        {
        }

        /// <summary>
        /// Start the construction of the Lordalix Api Uri
        /// </summary>
        public UniAppApiUrlBuilder Start()
        {
            // Returns a new instance built from BaseUrl instead of changing this one, so a chain
            // begun here shares no path or parameters with the builder it was called on.
            return new UniAppApiUrlBuilder(BaseUrl, true);
        }

        /// <summary>
        /// Add the account part of the Lordalix Api Uri
        /// </summary>
        public UniAppApiUrlBuilder WithAccounts()
        {
            // Segments are appended as given, so chaining two path methods joins both, e.g.
            // WithAccounts then WithUniAppChannels gives "/uniapp/accounts/uniapp/channels".
            UrlStringBuilder.Append("/uniapp/accounts");
            return this;
        }

        /// <summary>
        /// Add the uniapp channel part of the Lordalix Api Uri
        /// </summary>
        public UniAppApiUrlBuilder WithUniAppChannels()
        {
            UrlStringBuilder.Append("/uniapp/channels");
            return this;
        }

        /// <summary>
        /// Add the uniapp content pages part of the Lordalix Api Uri
        /// </summary>
        public UniAppApiUrlBuilder WithUniAppContentPages()
        {
            // This segment already contains the channels path, so it is not meant to follow
            // WithUniAppChannels.
            UrlStringBuilder.Append("/uniapp/channels/contentpages");
            return this;
        }

        /// <summary>
        /// Returns the PushNotificationChannelParam to construct the needed uniapp channel uri
        /// </summary>
        /// <param name="pushNotificationChannelId">The channel id of the devices push notification</param>
        public UniAppApiUrlBuilder WithPushNotificationChannelParam(string pushNotificationChannelId)
        {
            // Goes through WithParam, so a null or empty channel id adds no parameter.
            WithParam("pushNotificationChannel", pushNotificationChannelId);
            return this;
        }

        /// <summary>
        /// Add a param to the Lordalix Api Uri
        /// </summary>
        /// <param name="name">The need param name</param>
        /// <param name="value">The need param value</param>
        public UniAppApiUrlBuilder WithParam(string name, string value)
        {
            // Only null and "" are skipped, so a whitespace-only value is still added.
            if (string.IsNullOrEmpty(value))
            {
                return this;
            }

            // The value is escaped but the name is inserted as given, and calling it twice with the
            // same name adds two entries.
            ParamsStrings.Add($"{name}={Uri.EscapeDataString(value)}");

            return this;
        }
    }
}
