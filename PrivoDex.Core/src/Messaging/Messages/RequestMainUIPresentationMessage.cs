/*
 * Requests that the main UI be shown, with a flag telling handlers to ignore the request.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class RequestMainUIPresentationMessage
    {
        public RequestMainUIPresentationMessage(bool ignoreRequest)
        {
            IgnoreRequest = ignoreRequest;
        }

        public bool IgnoreRequest { get; }
    }
}
