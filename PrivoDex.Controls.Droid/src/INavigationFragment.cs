namespace PrivoDex.Controls.Droid.Controls
{
    /// <summary>
    /// A fragment that hosts screens under its own toolbar; the hosted screens set the toolbar's
    /// title, menu and navigation icon through it.
    /// </summary>
    public interface INavigationFragment : IOnBackPressHandlerFragment
    {
        AndroidX.AppCompat.Widget.Toolbar NavigationToolbar { get; }

        bool HidesNavigationIcon { get; set; }

        bool NavigationToolbarHidden { get; set; }
    }
}
