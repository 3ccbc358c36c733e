namespace PrivoDex.Core.Messaging
{
    public class RefreshAccountsMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="RefreshAccountsMessage" />.
        /// </summary>
        public RefreshAccountsMessage()
        {
        }
    }
}
