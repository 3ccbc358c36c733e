/*
 * Builds admin-core API URL paths by chaining calls. Each call appends a path segment to the base
 * class's UrlStringBuilder and returns the same instance. Start returns a fresh builder made from
 * BaseUrl, with true passed to the base constructor.
 */
using System;
using PrivoDex.Core.ApiLib.Utilities;

namespace PrivoDex.Core.Utilities
{
    public class AdminCoreApiServiceUrlBuilder : WebServiceApiUrlBuilderBase
    {

        public AdminCoreApiServiceUrlBuilder(string baseUrl) : base(baseUrl)
        {

        }

        AdminCoreApiServiceUrlBuilder(string baseUrl, bool start) : base(baseUrl, start)
        {

        }

        public AdminCoreApiServiceUrlBuilder Start()
        {
            return new AdminCoreApiServiceUrlBuilder(BaseUrl, true);
        }
       
        public AdminCoreApiServiceUrlBuilder Channels()
        {
            UrlStringBuilder.Append("/groups");
            return this;
        }

        public AdminCoreApiServiceUrlBuilder Channel(Guid channelId)
        {
            // Channel calls Channels first, so ChannelPermissions(id) yields
            // "/groups/{id}/permissions". The Guid is interpolated in its default hyphenated form.
            Channels();
            UrlStringBuilder.Append($"/{channelId}");
            return this;
        }

        public AdminCoreApiServiceUrlBuilder ChannelPermissions(Guid channelId)
        {
            Channel(channelId);
            UrlStringBuilder.Append("/permissions");
            return this;
        }
        
    }  
    
}
