namespace PrivoDex.Controls.Droid.Framework.Attributes
{
    /// <summary>
    /// How a page sheet is shown and whether the user may dismiss it (drag it down or tap outside
    /// it); Modal and NonDismissible sheets close only through their own actions.
    /// </summary>
    public enum PageSheetBehaviour
    {
        PageSheet,
        Form,
        FullScreenSheet,
        FullscreenContentOnly,
        Modal,
        Dismissible,
        NonDismissible
    }
}
