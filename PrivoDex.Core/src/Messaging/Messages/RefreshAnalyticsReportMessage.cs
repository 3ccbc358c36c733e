/*
 * Signal with no payload; the message type alone asks for an analytics report refresh.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class RefreshAnalyticsReportMessage
    {
       public RefreshAnalyticsReportMessage()
       {
       }
    }
}
