/*
 * Client platform of a registered device, where Unknown is the default.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public enum ClientPlatformType
    {
        Unknown,
        iOS,
        Android
    }
}
