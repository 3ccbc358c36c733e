/*
 * Wraps a delegate that turns a request into a response task, and HandleRequest calls it directly.
 * The parameterless constructor uses a handler that returns a completed task holding
 * default(TResponse).
 */
using System.Threading.Tasks;

namespace PrivoDex.Core.Messaging
{
    public sealed class Responder<TRequest, TResponse>
    {
        public delegate Task<TResponse> HandlerDelegate (TRequest request);

        readonly HandlerDelegate _handler;


        public Responder()
        {
            _handler = DefaultHandler;
        }

        public Responder(HandlerDelegate handler)
        {
            _handler = handler;
        }

        public Task<TResponse> HandleRequest(TRequest request)
        {
            return _handler(request);
        }

        private static Task<TResponse> DefaultHandler(TRequest request)
        {
            return Task.FromResult<TResponse>(default(TResponse));
        }
    }

}
