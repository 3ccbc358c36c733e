/*
 * Holds the title, callback and style of one dialog button; the generic form carries a handler
 * that takes an argument.
 */
namespace PrivoDex.Droid.Controls;

public class DialogAction
{
    public DialogAction(string title, System.Action handler, DialogActionStyle style)
    {
        Title = title;
        Handler = handler;
        Style = style;
    }

    public string Title { get; }
    public System.Action Handler { get; }
    public DialogActionStyle Style { get; }
}

public class DialogAction<T> : DialogAction
{
    /// <summary>
    /// The base Handler is given null, so code holding this as a plain DialogAction sees no
    /// parameterless handler.
    /// </summary>
    public DialogAction(string title, System.Action<T> handler, DialogActionStyle style) : base(title, null, style)
    {
        Handler = handler;
    }

    public new System.Action<T> Handler { get; }
}
