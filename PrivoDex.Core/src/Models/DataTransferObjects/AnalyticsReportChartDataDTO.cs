/*
 * One labelled chart point, read from the JSON key and value fields.
 */
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class AnalyticsReportChartDataDTO
    {
        [JsonProperty("key")]
        public string EntryTitle { get; set; }

        [JsonProperty("value")]
        public int EntryValue { get; set; }
    }
}
