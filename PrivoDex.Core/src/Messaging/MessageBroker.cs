/*
 * Routes messages by their type in two exclusive modes: any number of subscriber delegates receive
 * published messages, or one responder answers a request with a task. Subscribe and
 * RegisterResponder fill two per-type dictionaries, and each refuses a type the other already
 * holds. Publish, PublishAsync and SendRequest look entries up by their type parameter. Every
 * change to either dictionary runs under one static lock.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Logging;
using MvvmCross;

namespace PrivoDex.Core.Messaging
{
    public class MessageBroker : IMessageBroker
    {
        /// <summary>
        /// Resolved on first use of the class, so an ILogManager must be registered in the
        /// MvvmCross container before then.
        /// </summary>
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();
        /// <summary>
        /// Static, so it is shared by all broker instances, though the dictionaries belong to each
        /// instance.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// A cache stays here after its last handler is removed.
        /// </summary>
        private readonly ConcurrentDictionary<Type, IMessageHandlerCache> _handlerCaches =
            new ConcurrentDictionary<Type, IMessageHandlerCache>();
        
        /// <summary>
        /// Values are Responder&lt;TRequest, TResponse&gt; stored as object, since the response
        /// type varies per entry.
        /// </summary>
        private readonly ConcurrentDictionary<Type, object> _responders = new ConcurrentDictionary<Type, object>();
       
        public void Publish<TMessage>(TMessage message)
        {
            lock (LockObject)
            {
                if (!_handlerCaches.ContainsKey(typeof(TMessage)))
                {
                    Logger.Debug("Attempted to Publish " + typeof(TMessage).FullName + " but no handlers were found.");
                    return;
                }

                foreach (Action<TMessage> handlerCode in _handlerCaches[typeof(TMessage)].Handlers)
                {
                    Logger.Debug($"Handling {typeof(TMessage).FullName} with {handlerCode.Target}.");
                    // Not awaited: Publish returns while handlers may still be running, in
                    // parallel and in any order.
                    Task.Run(() =>
                    {
                        handlerCode.Invoke(message);
                    });
                }
            }
        }

        public async Task PublishAsync<TMessage>(TMessage message)
        {
            if (!_handlerCaches.ContainsKey(typeof(TMessage)))
            {
                Logger.Debug("Attempted to Publish " + typeof(TMessage).FullName + " but no handlers were found.");
                return;
            }

            Action<TMessage>[] handlers;
            // Copied under the lock because await is not allowed inside a lock block; subscription
            // changes made after the copy don't affect this publish.
            lock (LockObject)
            {
                handlers = CopyHandlers<TMessage>(_handlerCaches[typeof(TMessage)].Handlers);
            }
            foreach (var handler in handlers)
            {
                Logger.Debug($"Handling {typeof(TMessage).FullName} with {handler.Target}.");
                // Handlers run one after another; an exception from one skips the rest and
                // surfaces from PublishAsync.
                await Task.Run(() =>
                {
                    handler.Invoke(message);
                });
            }
        }
        
        public void Subscribe<TMessage>(Action<TMessage> handler)
        {
            lock (LockObject)
            {
                if (_responders.ContainsKey(typeof(TMessage)))
                    throw new InvalidOperationException(
                        "Tried to register a subscriber for a message that already has a registered handler.");

                IMessageHandlerCache handlerCache;

                if (_handlerCaches.ContainsKey(typeof(TMessage)))
                {
                    handlerCache = _handlerCaches[typeof(TMessage)];
                }
                else
                {
                    handlerCache = new MessageHandlerCache<TMessage>();
                    // Cannot fail, since every add happens under the same lock right after the
                    // ContainsKey check.
                    _handlerCaches.TryAdd(typeof(TMessage), handlerCache);
                }

                // Duplicates are kept, so a delegate subscribed twice runs twice per publish.
                handlerCache.Handlers.Add(handler);
            }

            Logger.Debug($"Subscribed to {typeof(TMessage).FullName} with {handler.Target}.");
        }

        
        public void Unsubscribe<TMessage>(Action<TMessage> handler)
        {
            lock (LockObject)
            {
                if (!_handlerCaches.ContainsKey(typeof(TMessage)))
                {
                    Logger.Debug($"Attempted to Unsubscribe {handler.Target} from {typeof(TMessage).FullName} but no subscriptions were found.");
                    return;
                }

                // Removes the first equal delegate (same target and method). An unknown handler is
                // ignored, and the emptied cache still blocks RegisterResponder for this type.
                _handlerCaches[typeof(TMessage)].Handlers.Remove(handler);
            }

            Logger.Debug($"Unsubscribed {handler.Target} from {typeof(TMessage).FullName}.");
        }
        
        public Task<TResponse> SendRequest<TRequest, TResponse>(TRequest request)
        {
            lock (LockObject)
            {
                if (!_responders.ContainsKey(typeof(TRequest)))
                {
                    Logger.Debug("Attempted to SendRequest " + typeof(TRequest).FullName + " but no responders were found.");
                    // A completed task holding default(TResponse), e.g. null for a class or 0 for
                    // int.
                    return Task.FromResult<TResponse>(default(TResponse));
                }

                // Null when the responder was registered with a different TResponse, which also
                // yields default(TResponse).
                var responder = _responders[typeof(TRequest)] as Responder<TRequest, TResponse>;
                if (responder == null)
                {
                    return Task.FromResult<TResponse>(default(TResponse));
                }

                Logger.Debug($"SendRequest {typeof(TRequest).FullName} will be handled by {responder}.");
                // Only the handler's synchronous start runs under the lock; its task completes
                // outside it.
                return responder.HandleRequest(request);

            }
        }

        public void RegisterResponder<TRequest, TResponse>(Responder<TRequest, TResponse> responder)
        {
            lock (LockObject)
            {
                if (_responders.ContainsKey(typeof(TRequest)))
                    throw new InvalidOperationException(
                        "Tried to register a responder for a message that already has a registered responder.");

                if (_handlerCaches.ContainsKey(typeof(TRequest)))
                    throw new InvalidOperationException(
                        "Tried to register a responder for a message that already has subscribers.");

                _responders.TryAdd(typeof(TRequest), responder);
            }

        }

        /// <summary>
        /// The wrapping Responder is never returned to the caller, so DeRegisterResponder cannot
        /// match it.
        /// </summary>
        public void RegisterResponder<TRequest, TResponse>(Responder<TRequest, TResponse>.HandlerDelegate handler) =>
            RegisterResponder(new Responder<TRequest, TResponse>(handler));

        public void DeRegisterResponder<TRequest, TResponse>(Responder<TRequest, TResponse> responder)
        {
            lock (LockObject)
            {
                // Only the exact registered instance is removed, so a stale reference leaves a
                // newer responder alone.
                if (_responders.TryGetValue(typeof(TRequest), out var current) && ReferenceEquals(current, responder))
                {
                    _responders.TryRemove(typeof(TRequest), out var _);
                }

            }
        }
        
        /// <summary>
        /// Relies on the list holding only Action&lt;T&gt;, so that CopyTo can fill the typed
        /// array.
        /// </summary>
        private static Action<T>[] CopyHandlers<T>(ICollection handlers)
        {
            var ret = new Action<T>[handlers.Count];
            handlers.CopyTo(ret, 0);
            return ret;
        }
    }
}
