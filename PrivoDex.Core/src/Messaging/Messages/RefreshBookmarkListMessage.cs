namespace PrivoDex.Core.Messaging.Messages
{
    public class RefreshBookmarkListMessage
    {
        /// <summary>
        /// Initializes a new instance of <see cref="RefreshBookmarkListMessage" />.
        /// </summary>
        public RefreshBookmarkListMessage()
        {
        }
    }
}
