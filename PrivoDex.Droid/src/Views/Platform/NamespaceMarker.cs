namespace PrivoDex.Droid.Views.Platform
{
    /// <summary>
    /// Holds the namespace PrivoDex.Droid.Views.Platform, which pages import but which has no types yet.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
