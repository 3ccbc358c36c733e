using System;

namespace PrivoDex.Controls.Droid.Controls
{
    /// <summary>
    /// A navigation fragment shown modally; DismissEvent is raised once it has been dismissed.
    /// </summary>
    public interface INavigationModalFragment : INavigationFragment
    {
        event EventHandler DismissEvent;
    }

    /// <summary>
    /// Modal navigation fragment that builds its root screen from FragmentInfo, which must be set
    /// before its view is created.
    /// </summary>
    public interface INavigationModalFragment<TFragmentInfo> : INavigationModalFragment
    {
        TFragmentInfo FragmentInfo { get; set; }
    }
}
