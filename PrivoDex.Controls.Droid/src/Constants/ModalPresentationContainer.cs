namespace PrivoDex.Controls.Droid.Constants
{
    /// <summary>
    /// Drawable names for the navigation icon of a modal presentation's container, as given to
    /// ModalFragmentPresentation.
    /// </summary>
    public static class ModalPresentationContainer
    {
        public const string CloseButton = "closebutton";

        public const string BackButton = "backbutton";
    }
}
