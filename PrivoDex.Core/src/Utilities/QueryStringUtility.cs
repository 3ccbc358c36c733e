/*
 * Parses a URL query string into a dictionary of unescaped keys and values, or into a JObject
 * built from that dictionary.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrivoDex.Core.Utilities
{
    public static class QueryStringUtility
    {
        public static void  SplitQueryString(string querystring, out Dictionary<string, string> dictionary)
        {         
            // Only one leading '?' is removed. A null query string throws here.
            querystring = querystring.StartsWith("?") ? querystring.Substring(1) : querystring;

            // Each '&'-separated part is split at its first '='. Keys and values are unescaped
            // with UnescapeDataString, which leaves '+' as it is, and a repeated key keeps its
            // last value. For example, "?a=1&b=x%20y&a=2" gives {a: "2", b: "x y"}, and "t=a=b"
            // gives {t: "a=b"}. A part with no '=' uses the whole part as both key and value, so
            // "flag" gives {flag: "flag"}.
            dictionary =  querystring.Split('&').GroupBy(c => Uri.UnescapeDataString(c.Split('=')[0]),
                                                         c => Uri.UnescapeDataString(c.Substring(c.IndexOf('=') + 1)))
                                                .ToDictionary(g => g.Key, g => g.Last());
        }

        /// <summary>
        /// The dictionary is serialized to JSON and parsed back, so every value in the JObject is a
        /// string.
        /// </summary>
        public static void SplitQueryString(string querystring, out JObject jObject)
        {
            SplitQueryString(querystring, out Dictionary<string, string> dictionary);

            jObject = JObject.Parse(JsonConvert.SerializeObject(dictionary));
        }

     }
}
