/*
 * Shows an alert with a single-line text field and buttons added through AddAction before
 * creation. Each button's handler receives the text typed at the moment it is clicked. Styles map
 * to the positive, negative and neutral buttons, one of each. Cancelling the dialog calls the
 * first Cancel-style handler with null instead of text.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Java.Lang;

namespace PrivoDex.Droid.Controls;

public class InputDialogFragment : DialogFragment
{
    private readonly string _title;
    private readonly string _message;
    private readonly string _inputPlaceholder;
    private readonly List<DialogAction<string>> _actions = new();

    public InputDialogFragment(string title, string message, string inputPlaceholder)
    {
        _title = title;
        _message = message;
        _inputPlaceholder = inputPlaceholder;
    }

    protected InputDialogFragment(nint javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public override Dialog OnCreateDialog(Bundle savedInstanceState)
    {
        var input = new EditText(Context)
        {
            InputType = InputTypes.ClassText,
            Hint = _inputPlaceholder,
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.WrapContent)
        };

        var container = new LinearLayout(Context);
        // Padding values are raw pixels, giving the field 60px of space on each side inside the
        // dialog.
        container.SetPadding(60, 0, 60, 0);
        container.AddView(input);

        var alert = new AlertDialog.Builder(Activity)
            .SetTitle(new String(_title))
            .SetMessage(new String(_message))
            .SetView(container);

        foreach (var action in _actions)
        {
            switch (action.Style)
            {
                case DialogActionStyle.Default:
                    // The field is captured by the closure, so its Text is read on click rather
                    // than when the dialog is built.
                    alert.SetPositiveButton(action.Title, (sender, args) => action.Handler.Invoke(input.Text));
                    break;
                case DialogActionStyle.Cancel:
                    alert.SetNegativeButton(action.Title, (sender, args) => action.Handler.Invoke(input.Text));
                    break;
                default:
                    alert.SetNeutralButton(action.Title, (sender, args) => action.Handler.Invoke(input.Text));
                    break;
            }
        }

        return alert.Create();
    }

    public void AddAction(string title, DialogActionStyle style, System.Action<string> handler)
    {
        _actions.Add(new DialogAction<string>(title, handler, style));
    }

    public override void OnCancel(IDialogInterface dialog)
    {
        base.OnCancel(dialog);
        // Null marks a cancel by back or outside touch. A Cancel button click passes the typed
        // text instead, possibly empty.
        _actions.FirstOrDefault(a => a.Style == DialogActionStyle.Cancel)?.Handler.Invoke(null);
    }
}
