/*
 * Per-type subscriber store whose non-generic list starts as a List<Action<T>>, so it accepts only
 * that delegate type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PrivoDex.Core.Messaging
{
    public class MessageHandlerCache<T> : IMessageHandlerCache
    {
        public IList Handlers { get; set; }

        public MessageHandlerCache()
        {
            Handlers = new List<Action<T>>();
        }
    }
}
