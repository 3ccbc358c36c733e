/*
 * The two operations staff can apply to a scanned customer's card.
 */
namespace PrivoDex.LoyaltyCard.Shared.ViewModels
{
    public enum StaffLoyaltyCardActions
    {
        Redeem,
        Stamp
    }
}
