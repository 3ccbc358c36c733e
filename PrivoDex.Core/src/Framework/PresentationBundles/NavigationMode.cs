/*
 * A navigation mode enum with a single value, ClearDuplicates.
 */
namespace PrivoDex.Core.Framework.PresentationBundles
{
    public enum NavigationMode
    {
        ClearDuplicates
    }
}
