namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Defines various states that a comment editor with an action buttom may have.
    /// </summary>
    public enum CommentEditorStates
    {
        /// <summary>
        /// No comment published editor available (normally due to content offline)
        /// </summary>
        Disabled,
        /// <summary>
        /// Comment editor available and ready for input.
        /// </summary>
        Ready,
        /// <summary>
        /// Database or cloud synchronization task running.
        /// </summary>
        Busy,
        /// <summary>
        /// No comment editor available
        /// </summary>
        Hidden,
        /// <summary>
        /// Editor shown and ready for input; the same state as Ready.
        /// </summary>
        Visible = Ready,
        VisibleEnabled = Ready
    }
}
