namespace PrivoDex.Core.Messaging.Messages
{
    /// <summary>
    /// Message indicating that the client should refresh the stock images list.
    /// </summary>
    public class RefreshStockImagesMessage
    {
        /// <summary>
        /// Default ctor
        /// </summary>
        public RefreshStockImagesMessage()
        {
        }
    }
}
