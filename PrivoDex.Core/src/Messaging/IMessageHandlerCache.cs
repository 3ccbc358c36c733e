/*
 * Exposes a settable, non-generic list of message handlers.
 */
using System.Collections;
using System.Collections.Generic;

namespace PrivoDex.Core.Messaging
{
    public interface IMessageHandlerCache
    {
        IList Handlers { get; set; }
    }
}
