/*
 * Wraps an Action delegate to execute, along with a retry flag and optional title and body text.
 */
using System;

namespace PrivoDex.Core.Messaging.Messages
{
    public class ConnectivityAwareActionMessage
    {
        public Action ExecuteAction { get; }
        public bool CanRetry { get; }

        public string MessageTitle { get; }
        public string MessageBody { get; }

        /// <summary>
        /// When omitted, retry defaults to true and both texts default to null.
        /// </summary>
        public ConnectivityAwareActionMessage(Action action, bool canRetry = true, string messageTitle = null, string messageBody = null)
        {
            ExecuteAction = action;
            CanRetry = canRetry;
            MessageTitle = messageTitle;
            MessageBody = messageBody;
        }
    }
}
