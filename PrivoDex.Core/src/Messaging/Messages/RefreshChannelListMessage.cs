namespace PrivoDex.Core.Messaging.Messages
{
    public class RefreshChannelListMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="RefreshChannelListMessage" />.
        /// </summary>
        public RefreshChannelListMessage()
        {
        }
    }
}
