/*
 * Airship push notification keys and secrets, split into development and production pairs, plus a
 * GSM sender value.
 */
namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public interface IAirshipConfig
    {
        string DevelopmentAppKey { get; }

        string DevelopmentAppSecret { get; }

        string ProductionAppKey { get; }

        string ProductionAppSecret { get; }

        string GsmSender { get; }
    }
}
