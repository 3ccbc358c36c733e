// Stand-in for AndroidX FragmentActivity and DialogFragment: the activity drives its
// SupportFragmentManager through its own lifecycle and pops the fragment back stack on back; a
// dialog fragment creates its dialog before its view, shows it on start and dismisses it when the
// view is destroyed.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    [Register("androidx/fragment/app/FragmentActivity")]
    public class FragmentActivity : Activity
    {
        FragmentManager _fragments;

        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentManager SupportFragmentManager => _fragments ??= new FragmentManager(this);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SupportFragmentManager.DispatchState(Fragment.Created);
        }

        protected override void OnStart()
        {
            base.OnStart();
            SupportFragmentManager.DispatchState(Fragment.ViewCreated);
            SupportFragmentManager.ExecutePendingTransactions();
            SupportFragmentManager.DispatchState(Fragment.Started);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SupportFragmentManager.DispatchState(Fragment.Resumed);
        }

        protected override void OnPause()
        {
            SupportFragmentManager.DispatchState(Fragment.Started);
            base.OnPause();
        }

        protected override void OnStop()
        {
            SupportFragmentManager.DispatchState(Fragment.ViewCreated);
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            SupportFragmentManager.DispatchState(Fragment.Initializing);
            base.OnDestroy();
        }

        /// <summary>Pops the fragment back stack when it has entries, otherwise finishes as Activity does.</summary>
        public override void OnBackPressed()
        {
            if (SupportFragmentManager.PopBackStackImmediate()) return;
            base.OnBackPressed();
        }
    }

    [Register("androidx/fragment/app/DialogFragment")]
    public class DialogFragment : Fragment
    {
        public const int StyleNormal = 0, StyleNoTitle = 1, StyleNoFrame = 2, StyleNoInput = 3;
        bool _cancelable = true, _dismissed, _viewDestroyed;

        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Dialog Dialog { get; private set; }
        public bool ShowsDialog { get; set; } = true;
        public int Theme { get; private set; }
        public int Style { get; private set; }
        public bool Cancelable
        {
            get => _cancelable;
            set
            {
                _cancelable = value;
                Dialog?.SetCancelable(value);
            }
        }

        /// <summary>
        /// Style is only stored and never applied to the dialog, while AndroidX also gives
        /// StyleNoFrame and StyleNoInput a panel theme and applies the style to the dialog's
        /// window.
        /// </summary>
        public void SetStyle(int style, int theme)
        {
            Style = style;
            if (theme != 0) Theme = theme;
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireContext(), Theme);
        public virtual void OnCancel(IDialogInterface dialog) { }
        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!_viewDestroyed) DismissInternal(true);
        }

        public void Show(FragmentManager manager, string tag)
        {
            _dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public int Show(FragmentTransaction transaction, string tag)
        {
            _dismissed = false;
            transaction.Add(this, tag);
            return transaction.Commit();
        }

        public virtual void Dismiss() => DismissInternal(false);

        void DismissInternal(bool fromOnDismiss)
        {
            if (_dismissed) return;
            _dismissed = true;
            if (Dialog != null && !fromOnDismiss) Dialog.Dismiss();
            if (FragmentManager != null && IsAdded)
                FragmentManager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }

        internal override LayoutInflater PerformGetLayoutInflater()
        {
            if (!ShowsDialog) return base.PerformGetLayoutInflater();
            _viewDestroyed = false;
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(_cancelable);
            Dialog.CancelEvent += Dialog_CancelEvent;
            Dialog.DismissEvent += Dialog_DismissEvent;
            return LayoutInflater.From(Dialog.Context ?? RequireContext());
        }

        void Dialog_CancelEvent(object sender, EventArgs e) => OnCancel((IDialogInterface)sender);
        void Dialog_DismissEvent(object sender, EventArgs e) => OnDismiss((IDialogInterface)sender);

        internal override void AfterViewCreated()
        {
            if (Dialog != null && View != null && View.Parent == null)
                Dialog.SetContentView(View);
        }

        internal override void AfterStart()
        {
            if (Dialog != null && !_dismissed)
            {
                _viewDestroyed = false;
                Dialog.Show();
            }
        }

        internal override void BeforeStop() => Dialog?.Hide();

        internal override void BeforeDestroyView()
        {
            if (Dialog == null) return;
            _viewDestroyed = true;
            Dialog.CancelEvent -= Dialog_CancelEvent;
            Dialog.DismissEvent -= Dialog_DismissEvent;
            if (!_dismissed) OnDismiss(Dialog);
            Dialog.Dismiss();
            Dialog = null;
        }
    }
}
