// Stand-in for android.app.Dialog and AlertDialog (Mono.Android binding). A dialog has its own
// window and content view; the dialogs being shown are listed in Dialog.Showing so the phone
// stand-in can print and tap them. An alert dialog builds real views for its title, message,
// custom view and buttons (ids android.R.id.button1/2/3), so tapping a button runs its handler
// and dismisses the dialog as on Android.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	[Register("android/app/Dialog", DoNotGenerateAcw = true)]
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		static readonly List<Dialog> ShowingList = new List<Dialog>();

		Window _window;
		FrameLayout _content;
		bool _created;
		/// <summary>
		/// Android sets these listeners with SetOnCancelListener and SetOnDismissListener; this
		/// stub has neither setter, so nothing in this class assigns these two fields.
		/// </summary>
		IDialogInterfaceOnCancelListener _cancelListener;
		IDialogInterfaceOnDismissListener _dismissListener;

		public Dialog(Context context) : this(context, 0) { }
		public Dialog(Context context, int themeResId) { Context = context; ThemeResId = themeResId; }
		protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>The dialogs on screen, oldest first.</summary>
		public static IReadOnlyList<Dialog> Showing { get { lock (ShowingList) return ShowingList.ToArray(); } }

		public Context Context { get; }
		public int ThemeResId { get; }
		public bool IsShowing { get; private set; }
		public bool Cancelable { get; private set; } = true;
		public bool CanceledOnTouchOutside { get; private set; } = true;

		public event EventHandler CancelEvent;
		public event EventHandler DismissEvent;
		public event EventHandler ShowEvent;

		public Window Window
		{
			get
			{
				if (_window == null)
				{
					_window = new Window(Context);
					_content = new FrameLayout(Context) { Id = Android.Resource.Id.Content };
					_window.DecorView = _content;
				}
				return _window;
			}
		}

		FrameLayout ContentParent
		{
			get
			{
				_ = Window;
				return _content;
			}
		}

		public void SetContentView(View view)
		{
			ContentParent.RemoveAllViews();
			ContentParent.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
		}

		public virtual void SetTitle(string title) => Title = title;
		public string Title { get; private set; }

		public void SetCancelable(bool flag) => Cancelable = flag;
		public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnStop() { }

		public void Create()
		{
			if (_created) return;
			_created = true;
			OnCreate(null);
		}

		public virtual void Show()
		{
			if (IsShowing) return;
			Create();
			OnStart();
			IsShowing = true;
			lock (ShowingList) ShowingList.Add(this);
			ShowEvent?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Hide()
		{
			if (!IsShowing) return;
			IsShowing = false;
			lock (ShowingList) ShowingList.Remove(this);
		}

		public virtual void Dismiss()
		{
			var wasShown = IsShowing;
			Hide();
			if (!wasShown) return;
			OnStop();
			_dismissListener?.OnDismiss(this);
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Cancel()
		{
			_cancelListener?.OnCancel(this);
			CancelEvent?.Invoke(this, EventArgs.Empty);
			Dismiss();
		}

		/// <summary>The back key: cancels the dialog when it is cancelable.</summary>
		public virtual void OnBackPressed()
		{
			if (Cancelable) Cancel();
		}
	}

	[Register("android/app/AlertDialog", DoNotGenerateAcw = true)]
	public class AlertDialog : Dialog
	{
		const int ButtonPositive = -1, ButtonNegative = -2, ButtonNeutral = -3;
		readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> _buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
		readonly Dictionary<int, Button> _buttonViews = new Dictionary<int, Button>();

		protected AlertDialog(Context context) : base(context) { }
		protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

		public string Message { get; private set; }
		public View CustomView { get; private set; }

		/// <summary>
		/// Android updates the shown title and message views when these are set after showing; here
		/// the views are built once in OnCreate, so later calls change only the properties.
		/// </summary>
		public void SetMessage(string message) => Message = message;
		public void SetView(View view) => CustomView = view;
		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => _buttons[whichButton] = (text, handler);

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
			if (Title != null)
				root.AddView(new TextView(Context) { Id = AlertTitleId, Text = Title });
			if (Message != null)
				root.AddView(new TextView(Context) { Id = MessageId, Text = Message });
			if (CustomView != null)
				root.AddView(CustomView);
			foreach (var which in new[] { ButtonPositive, ButtonNegative, ButtonNeutral })
			{
				if (!_buttons.TryGetValue(which, out var b)) continue;
				var button = new Button(Context) { Id = which == ButtonPositive ? Button1Id : which == ButtonNegative ? Button2Id : Button3Id, Text = b.Text };
				button.Click += (s, e) =>
				{
					b.Handler?.Invoke(this, new DialogClickEventArgs(which));
					Dismiss();
				};
				_buttonViews[which] = button;
				root.AddView(button);
			}
			SetContentView(root);
		}

		// android.R.id values of the alert's parts.
		public const int Button1Id = 16908313, Button2Id = 16908314, Button3Id = 16908315, MessageId = 16908299, AlertTitleId = 16909371;

		[Register("android/app/AlertDialog$Builder", DoNotGenerateAcw = true)]
		public class Builder : Java.Lang.Object
		{
			readonly Context _context;
			readonly int _theme;
			string _title, _message;
			View _view;
			/// <summary>
			/// Android's Builder has SetCancelable and SetOnCancelListener; this stub declares
			/// neither, so _cancelable stays true and _cancelHandler stays null.
			/// </summary>
			bool _cancelable = true;
			readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> _buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
			EventHandler _cancelHandler;

			public Builder(Context context) : this(context, 0) { }
			public Builder(Context context, int themeResId) { _context = context; _theme = themeResId; }

			public Builder SetTitle(string title) { _title = title; return this; }
			public Builder SetTitle(Java.Lang.ICharSequence title) => SetTitle(title?.ToString());
			public Builder SetMessage(string message) { _message = message; return this; }
			public Builder SetMessage(Java.Lang.ICharSequence message) => SetMessage(message?.ToString());
			public Builder SetView(View view) { _view = view; return this; }

			Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler) { _buttons[which] = (text, handler); return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(ButtonPositive, text, handler);
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(ButtonNegative, text, handler);
			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(ButtonNeutral, text, handler);

			/// <summary>
			/// Android's Builder also has Show, which creates the dialog and shows it; this stub
			/// only creates it.
			/// </summary>
			public AlertDialog Create()
			{
				var dialog = new AlertDialog(_context, _theme);
				dialog.SetTitle(_title);
				dialog.SetMessage(_message);
				dialog.SetView(_view);
				dialog.SetCancelable(_cancelable);
				foreach (var kv in _buttons)
					dialog.SetButton(kv.Key, kv.Value.Item1, kv.Value.Item2);
				if (_cancelHandler != null)
					dialog.CancelEvent += _cancelHandler;
				return dialog;
			}
		}
	}
}
