/*
 * A messaging contract with two styles. Publish and subscribe work by message type, either
 * synchronously or asynchronously. In request and response, a responder registered for a request
 * type answers SendRequest.
 */
using System;
using System.Threading.Tasks;

namespace PrivoDex.Core.Messaging
{
    public interface IMessageBroker
    {
        void Publish<TMessage>(TMessage message);

        System.Threading.Tasks.Task PublishAsync<TMessage>(TMessage message);

        void Subscribe<TMessage>(Action<TMessage> handler);

        void Unsubscribe<TMessage>(Action<TMessage> handler);

        Task<TResponse> SendRequest<TRequest, TResponse>(TRequest request);

        void RegisterResponder<TRequest, TResponse>(Responder<TRequest, TResponse> responder);

        void RegisterResponder<TRequest, TResponse>(Responder<TRequest, TResponse>.HandlerDelegate handler);

        void DeRegisterResponder<TRequest, TResponse>(Responder<TRequest, TResponse> responder);
    }
}
