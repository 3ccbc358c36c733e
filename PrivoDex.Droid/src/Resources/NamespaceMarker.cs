namespace PrivoDex.Droid.Resources
{
    /// <summary>
    /// Holds the namespace PrivoDex.Droid.Resources, which pages import but which has no types yet.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
