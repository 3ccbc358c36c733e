namespace PrivoDex.LoyaltyCard.Shared.Models.ValueObjects
{
    /// <summary>
    /// One stamp slot of a card; active once the customer has earned it.
    /// </summary>
    public class Stamp
    {
        public Stamp(bool isActive)
        {
            IsActive = isActive;
        }

        public bool IsActive { get; }
    }
}
