namespace PrivoDex.Droid.Utilities
{
    /// <summary>
    /// How strongly a video is compressed when transcoded: Low keeps the highest bit rate, High
    /// the lowest.
    /// </summary>
    public enum VideoCompressionLevel
    {
        Low,
        Default,
        High
    }
}
