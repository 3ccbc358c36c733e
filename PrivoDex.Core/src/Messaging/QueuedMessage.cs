/*
 * Pairs a message object with a handler cache; both are set once at construction and cannot
 * change.
 */
namespace PrivoDex.Core.Messaging
{
    internal class QueuedMessage
    {
        public QueuedMessage(object message, IMessageHandlerCache handlerCache)
        {
            Message = message;
            HandlerCache = handlerCache;
        }

        public object Message { get; }
        public IMessageHandlerCache HandlerCache { get; }
    }
}
