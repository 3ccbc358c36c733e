/*
 * Builds a native alert dialog from actions registered beforehand. AddAction only appends to a
 * list that OnCreateDialog reads, so actions must be added before the fragment is shown.
 * Non-cancel actions become full-width transparent buttons stacked in a custom view, and the first
 * cancel action supplies the negative button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using PrivoDex.Core.Utilities;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Controls
{
    /// <summary>
    /// A titled list of actions, one button per titled action in the order added, with the cancel action
    /// as the dialog's negative button. A tap closes the sheet and runs the action's handler; a
    /// back press or outside tap runs the cancel action's handler.
    /// </summary>
    public class ActionSheetDialogFragment : DialogFragment
    {
        private readonly string _title;
        /// <summary>
        /// Read only in OnCreateDialog and OnCancel; actions added after the dialog is created get
        /// no button.
        /// </summary>
        private readonly List<DialogAction> _actions = new List<DialogAction>();

        public ActionSheetDialogFragment(string title)
        {
            _title = title;
        }

        protected ActionSheetDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void AddAction(string title, DialogActionStyle style, Action handler)
        {
            _actions.Add(new DialogAction(title, handler, style));
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var actionsLayout = new LinearLayout(Activity) { Orientation = Orientation.Vertical };
            // Actions without a title are left out, and so are all cancel actions; a second cancel
            // action appears nowhere, because only the first is used below.
            foreach (var action in _actions.Where(a => a.Style != DialogActionStyle.Cancel && a.Title != null))
            {
                var button = new Button(Activity) { Text = action.Title };
                button.SetBackgroundColor(Color.Transparent);
                if (action.Style == DialogActionStyle.Destructive)
                {
                    // Destructive buttons take their text colour from the remote config's warning
                    // colour; other buttons keep the default text colour.
                    button.SetTextColor(AppConfigManager.Current.RemoteConfig.Colors.AppWarnColor.ToPlatformColor());
                }

                // Each lambda captures its own loop variable, so every button runs the handler of
                // the action it shows.
                button.Click += (sender, args) =>
                {
                    Dismiss();
                    action.Handler?.Invoke();
                };
                actionsLayout.AddView(button, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            }

            var builder = new AlertDialog.Builder(Activity)
                .SetTitle(_title)
                .SetView(actionsLayout);

            var cancelAction = _actions.FirstOrDefault(a => a.Style == DialogActionStyle.Cancel);
            if (cancelAction != null)
            {
                // The alert dialog dismisses itself on this button without cancelling, so OnCancel
                // does not run the handler a second time.
                builder.SetNegativeButton(cancelAction.Title, (sender, args) => cancelAction.Handler?.Invoke());
            }

            return builder.Create();
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);
            // With no cancel action nothing runs here, and a null handler is skipped.
            _actions.FirstOrDefault(a => a.Style == DialogActionStyle.Cancel)?.Handler?.Invoke();
        }
    }
}
