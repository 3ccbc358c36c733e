namespace PrivoDex.Controls.Droid.Framework.Attributes
{
    /// <summary>
    /// How a root screen replaces what is shown.
    /// </summary>
    public enum RootPresentationOptions
    {
        /// <summary>Every shown screen is removed and the root takes their place.</summary>
        ClearTopAndRoot,
        /// <summary>The root is shown as the base for the screens presented over it as sheets.</summary>
        FormSheet
    }
}
