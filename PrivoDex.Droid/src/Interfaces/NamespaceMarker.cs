namespace PrivoDex.Droid.Interfaces
{
    /// <summary>
    /// Holds the namespace PrivoDex.Droid.Interfaces, which pages import but which has no types yet.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
