namespace PrivoDex.Controls.Droid.Controls
{
    /// <summary>
    /// A fragment that wants the back press before its host acts on it.
    /// </summary>
    public interface IOnBackPressHandlerFragment
    {
        /// <summary>
        /// Returns true when the back press was handled, so the host does nothing more.
        /// </summary>
        bool OnBackPressed();
    }
}
