/*
 * Device form factor used for registration, where Unknown is the default.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public enum FormFactorType
    {
        Unknown,
        Phone,
        Tablet,
        Desktop,
        TV,
        Watch
    }
}
