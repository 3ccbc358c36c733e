/*
 * Internal holder of two per-platform string values, each built through the converter that creates
 * a PlatformKeyValuePair.
 */
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    internal class AppCenterConfigDTO
    {
        [JsonConverter(typeof(PlatformKeyValuePairConverter<string>))]
        public PlatformKeyValuePair<string> ProductionAppSecret { get; set; }

        [JsonConverter(typeof(PlatformKeyValuePairConverter<string>))]
        public PlatformKeyValuePair<string> DevelopmentAppSecret { get; set; }
    }
}
