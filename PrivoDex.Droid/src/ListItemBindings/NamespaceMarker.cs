namespace PrivoDex.Droid.ListItemBindings
{
    /// <summary>
    /// Holds the namespace PrivoDex.Droid.ListItemBindings, which pages import but which has no types yet.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
