using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging
{
    public class SetHomeAccountMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SetHomeAccountMessage" />.
        /// </summary>
        public SetHomeAccountMessage(IAccount account)
        {
            Account = account;
        }

        /// <summary>
        /// Property <c>Account</c> gets the selected account.
        /// </summary>
        public IAccount Account { get; }
    }
}
