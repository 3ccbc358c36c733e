/*
 * Builds a web service URL in two parts, the path in UrlStringBuilder and the query parameters in
 * ParamsStrings, which ToString joins with "?" and "&" and ToUri parses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PrivoDex.Core.ApiLib.Utilities
{
    public abstract class WebServiceApiUrlBuilderBase
    {
        protected string BaseUrl { get; }
        
        protected StringBuilder UrlStringBuilder { get; }
        
        protected List<string> ParamsStrings { get; }
        
        /// <summary>
        /// Sets only BaseUrl and leaves UrlStringBuilder and ParamsStrings null, so ToString and
        /// ToUri need an instance made with the other constructor.
        /// </summary>
        public WebServiceApiUrlBuilderBase(string baseUrl)
        {
            BaseUrl = baseUrl;
        }
        
        /// <summary>
        /// start must be true, or InvalidOperationException is thrown. The builder then begins with
        /// BaseUrl as its path and no parameters.
        /// </summary>
        protected WebServiceApiUrlBuilderBase(string baseUrl, bool start)
        {
            if(!start)
            {
                throw new InvalidOperationException("Private constructor must only be called when starting to build a new URL.");
            }
            
            BaseUrl = baseUrl;
            UrlStringBuilder = new StringBuilder(BaseUrl);
            ParamsStrings = new List<string>();
        }
        

        public override string ToString()
        {
            if (ParamsStrings.Count > 0)
            {
                // Parameters are joined as given, with no escaping: ["a=1", "b=2"] gives
                // base?a=1&b=2.
                return UrlStringBuilder.ToString() + "?" + string.Join("&", ParamsStrings.ToArray());
            }
            
            return UrlStringBuilder.ToString();
        }
        
        public Uri ToUri()
        {
            return new Uri(ToString());
        }
    }
}
