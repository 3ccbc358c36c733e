/*
 * Adapts a managed callback into an Android cancel listener, running it when the dialog is
 * cancelled; a null callback is ignored.
 */
using Android.Content;
using Android.Runtime;
using Java.Lang;

namespace PrivoDex.Droid.Controls;

public class DialogOnCancelListener : Object, IDialogInterfaceOnCancelListener
{
    private readonly System.Action _action;

    public DialogOnCancelListener(System.Action action)
    {
        _action = action;
    }

    protected DialogOnCancelListener(nint javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public void OnCancel(IDialogInterface dialog)
    {
        _action?.Invoke();
    }
}
