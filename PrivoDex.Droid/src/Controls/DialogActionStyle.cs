namespace PrivoDex.Droid.Controls
{
    /// <summary>
    /// Role of a dialog action: Default is the positive button, Cancel the negative one and
    /// Destructive the neutral one.
    /// </summary>
    public enum DialogActionStyle
    {
        Default,
        Cancel,
        Destructive
    }
}
