using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging
{
    public class SelectAccountMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SelectAccountMessage" />.
        /// </summary>
        public SelectAccountMessage(IAccount account)
        {
            Account = account;
        }

        /// <summary>
        /// Property <c>Account</c> gets the selected account.
        /// </summary>
        public IAccount Account { get; }
    }
}
