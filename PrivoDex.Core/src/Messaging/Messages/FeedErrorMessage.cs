/*
 * Carries a feed error as a plain text string.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class FeedErrorMessage
    {
        public string Message { get; }
        public FeedErrorMessage(string message)
        {
            Message = message;
        }
    }
}
