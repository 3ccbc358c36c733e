/*
 * Shows a titled alert whose buttons are added through AddAction before the dialog is created.
 * OnCreateDialog maps each action's style to the positive, negative or neutral button. Cancelling
 * the dialog, for example with back, runs the handler of the first Cancel-style action.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using Java.Lang;

namespace PrivoDex.Droid.Controls;

public class AlertDialogFragment : DialogFragment
{
    private readonly string _title;
    private readonly string _message;
    private readonly List<DialogAction> _actions = new();

    public AlertDialogFragment(string title, string message)
    {
        _title = title;
        _message = message;
    }

    protected AlertDialogFragment(nint javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public override Dialog OnCreateDialog(Bundle savedInstanceState)
    {
        // Title and message are wrapped in Java strings because the builder takes character
        // sequences.
        var alert = new AlertDialog.Builder(Activity)
            .SetTitle(new String(_title))
            .SetMessage(new String(_message));

        // An alert has one slot per button kind, so a later action of the same style replaces the
        // earlier one's button.
        foreach (var action in _actions)
        {
            switch (action.Style)
            {
                case DialogActionStyle.Default:
                    alert.SetPositiveButton(action.Title, (sender, args) => action.Handler.Invoke());
                    break;
                case DialogActionStyle.Cancel:
                    alert.SetNegativeButton(action.Title, (sender, args) => action.Handler.Invoke());
                    break;
                default:
                    alert.SetNeutralButton(action.Title, (sender, args) => action.Handler.Invoke());
                    break;
            }
        }

        return alert.Create();
    }

    public void AddAction(string title, DialogActionStyle style, System.Action handler)
    {
        _actions.Add(new DialogAction(title, handler, style));
    }
    public override void OnCancel(IDialogInterface dialog)
    {
        base.OnCancel(dialog);
        // Button clicks dismiss rather than cancel the dialog, so this runs only on cancellation
        // and a Cancel button's handler is not run twice. With no Cancel action nothing is
        // invoked.
        _actions.FirstOrDefault(a => a.Style == DialogActionStyle.Cancel)?.Handler.Invoke();
    }
}
