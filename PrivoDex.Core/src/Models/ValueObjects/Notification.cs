/*
 * Parses a notification payload held as a JSON object into typed fields and keeps the raw object
 * in Serialised. FromJObject returns null instead of throwing in two cases. One is when the
 * related-ids key is absent. The other is when any step fails, such as a value that is not a valid
 * Guid, and such failures are logged first.
 */
using System;
using System.Collections.Generic;
using PrivoDex.Core.ApiLib.Logging;
using MvvmCross;
using Newtonsoft.Json.Linq;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class Notification
    {
        /// <summary>
        /// Resolved from the MvvmCross IoC container when the class is first used, so an
        /// ILogManager must already be registered by then.
        /// </summary>
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

        public static Notification FromJObject(JObject source)
        {
            try
            {
                // NotificationType falls back to "newContent" when the key is missing.
                var notification = new Notification
                {
                    NotificationType = source["notificationType"] != null ? (string)source["notificationType"] : "newContent",
                    Serialised = source
                };

                // The content library and channel ids are optional and stay null when their keys
                // are absent; a present but malformed value throws and lands in the catch.
                if (source["lordalixContentLibraryId"] != null)
                {
                    notification.ContentLibraryId = new Guid(source["lordalixContentLibraryId"].ToString());
                }

                if (source["lordalixChannelId"] != null)
                {
                    notification.ChannelId = new Guid(source["lordalixChannelId"].ToString());
                }

                if (source["lordalixRelatedIds"] != null)
                {
                    // Related ids arrive as one comma-separated string, and each piece is parsed
                    // as a Guid. Two valid ids joined by a comma yield a list of two, while one
                    // bad piece fails the whole parse.
                    var arrayOfIds = source["lordalixRelatedIds"].ToString().Split(',');
                    notification.ItemIds = new List<Guid>(Array.ConvertAll(arrayOfIds, t => new Guid(t)));
                }
                else
                {
                    // Without related ids the payload is rejected entirely, even if every other
                    // field parsed.
                    return null;
                }

                return notification;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged and the caller just sees null; a null
                // source also ends here, since indexing it throws.
                Logger.Error(ex.Message);
                return null;
            }
        }

        public string NotificationType { get; set; }

        public Guid? ContentLibraryId { get; set; }

        public Guid? ChannelId { get; set; }

        public IList<Guid> ItemIds { get; set; }

        public JObject Serialised { get; set; }
    }
}
