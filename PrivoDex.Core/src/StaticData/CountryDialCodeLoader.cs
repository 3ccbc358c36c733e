/*
 * Reads the embedded "country.dial.codes.json" resource and deserializes it into CountryDialCode
 * values, reading and parsing the file again on every call without caching.
 */
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PrivoDex.Core.StaticData
{
    public static class CountryDialCodeLoader
    {
        public static IEnumerable<CountryDialCode> GetCountryDialCodes()
        {
            var json = EmbededResourceLoader.GetFileAsString("country.dial.codes.json");
            return JsonConvert.DeserializeObject<List<CountryDialCode>>(json);
        }
    }
}
