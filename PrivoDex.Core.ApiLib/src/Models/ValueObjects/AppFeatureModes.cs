/*
 * Feature modes with fixed numeric values; Default is 0, which is also the value of an unset enum
 * field.
 */
namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public enum AppFeatureModes
    {
        Default = 0,
        IsLoyaltyApp = 1,
        IsSGNApp = 2,
        LoyaltyCard = IsLoyaltyApp
    }
}
