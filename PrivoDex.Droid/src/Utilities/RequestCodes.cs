namespace PrivoDex.Droid.Utilities
{
    /// <summary>
    /// Request codes of the activities started for a result; the result is matched back to its
    /// request by this code.
    /// </summary>
    public enum RequestCodes
    {
        CaptureImage = 100,
        CaptureVideo = 101,
        PickImage = 102,
        PickVideo = 103
    }
}
