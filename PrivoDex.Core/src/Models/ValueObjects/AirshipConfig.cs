/*
 * Plain settable holder for the push-service keys and secrets, with a development and a production
 * pair and a GSM sender value. Nothing here validates them.
 */
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.Models.ValueObjects
{
    internal class AirshipConfig : IAirshipConfig
    {
        public string DevelopmentAppKey { get; set; }
        public string DevelopmentAppSecret { get; set; }
        public string ProductionAppKey { get; set; }
        public string ProductionAppSecret { get; set; }
        public string GsmSender { get; set; }
    }
}
