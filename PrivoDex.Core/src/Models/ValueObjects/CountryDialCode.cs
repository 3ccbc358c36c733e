/*
 * Maps a country entry from JSON, binding the keys name, code and dial_code to the three string
 * properties.
 */
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class CountryDialCode
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("dial_code")]
        public string DialCode { get; set; }
    }
}
