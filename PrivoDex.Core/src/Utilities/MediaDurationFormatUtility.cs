/*
 * Formats a duration with integer division, so parts are truncated. 59,999 ms gives "< 1m", 90,000
 * ms gives "1m", and 3,725,000 ms gives 3,725 s, which is 62 minutes and "1h 2m". Negative input
 * gives "< 1m".
 */
namespace PrivoDex.Core.Utilities
{
    public static class MediaDurationFormatUtility
    {
        public static string FormatDurationAsFriendlyString(int milliseconds)
        {
            var seconds = milliseconds / 1000;

            if (seconds < 60)
            {
                return "< 1m";
            }

            var minutes = seconds / 60;

            if (minutes == 1)
            {
                return "1m";
            }

            if (minutes < 60)
            {
                return minutes + "m";
            }

            return (minutes / 60) + "h " + (minutes % 60) + "m";
        }
    }
}
