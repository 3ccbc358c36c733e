using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Messaging
{
    public class StartupAccountMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="StartupAccountMessage" />.
        /// </summary>
        public StartupAccountMessage(IAccount account)
        {
            Account = account;
        }

        public IAccount Account { get; }
    }
}
