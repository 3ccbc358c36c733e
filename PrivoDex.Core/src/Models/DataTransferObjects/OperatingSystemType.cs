/*
 * Operating system of a registered device, where Unknown is the default.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public enum OperatingSystemType
    {
        Unknown,
        iOS,
        Android
    }
}
