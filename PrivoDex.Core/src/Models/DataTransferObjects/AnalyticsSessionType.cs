/*
 * Kinds of analytics session, with Publish as the only one defined.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public enum AnalyticsSessionType
    {
        Publish
    }
}
