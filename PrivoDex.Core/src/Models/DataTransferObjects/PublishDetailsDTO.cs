/*
 * Publishing facts for a page: date, target channel, and flags for priority, forced popup and
 * notification.
 */
using System;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class PublishDetailsDTO
    {
        public DateTime PublishedDate { get; set; }
        public Guid ChannelId { get; set; }
        public bool IsHighPriority { get; set; }
        public bool IsForcedPopup { get; set; }
        public bool PublishedWithNotification { get; set; }
    }
}
