/*
 * Shows one child fragment inside a full dialog with its own toolbar. FragmentInfo must be set
 * before the view is created. OnViewCreated builds the child through the child fragment manager's
 * factory, gives it a view model from the request and places it in the content area. Back-stack
 * changes refresh the toolbar's navigation icon. Back presses from the dialog go to the child
 * fragments first and close the dialog only when nothing handles them. DismissEvent fires after
 * the dialog is dismissed.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework;
using PrivoDex.Core.Utilities;
using PrivoDex.Droid.Extensions;
using PrivoDex.Droid.Utilities;
using MvvmCross.Exceptions;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Controls
{
	[Register("privodex.droid.controls.NavigationModalFragment")]
	public class NavigationModalFragment : DialogFragment, INavigationModalFragment<ModalFragmentInfo>,
		FragmentManager.IOnBackStackChangedListener
	{
		Drawable _navigationCloseIcon;
		Drawable _navigationBackIcon;
		bool _disposed;

		public event EventHandler DismissEvent;

		/// <summary>
		/// Reads the remote config each time it is used, so the icon tint follows the current
		/// theme.
		/// </summary>
		private PrivoDex.Core.ApiLib.Models.ValueObjects.IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

		public Toolbar NavigationToolbar { get; private set; }

		public int CloseIconResourceId { get; set; }

		public bool HidesNavigationIcon { get; set; }

		public ModalFragmentInfo FragmentInfo { get; set; }

		/// <summary>
		/// Reads and writes the toolbar, so it must not be used before OnCreateView has set
		/// NavigationToolbar.
		/// </summary>
		public bool NavigationToolbarHidden
		{
			get => NavigationToolbar.Visibility != ViewStates.Visible;
			set => NavigationToolbar.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
		}

		#region Constructors

		public NavigationModalFragment()
		{
		}

		protected NavigationModalFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		#endregion

		public bool OnBackPressed()
		{
			// At the root, only the first child fragment can take the press; returning false lets
			// the dialog run its default back behaviour.
			if (ChildFragmentManager.BackStackEntryCount < 1)
			{
				return ChildFragmentManager.Fragments.FirstOrDefault() is IOnBackPressHandlerFragment fragment &&
				       fragment.OnBackPressed();
			}

			// A handler fragment on top decides alone and nothing is popped; otherwise one
			// back-stack entry is popped and the press counts as handled.
			if (ChildFragmentManager.Fragments.LastOrDefault() is IOnBackPressHandlerFragment currentFragment)
			{
				return currentFragment.OnBackPressed();
			}

			ChildFragmentManager.PopBackStack();
			return true;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Listening on the child manager keeps the navigation icon in step with pushes and
			// pops inside the dialog.
			ChildFragmentManager.AddOnBackStackChangedListener(this);
		}
		
		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container,
			Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			var contentView = NavigationFragmentUtility.CreateContentView(Context);
			NavigationToolbar = contentView.FindViewWithTag(NavigationFragmentUtility.NavigationToolbarTag) as Toolbar;

			if (NavigationToolbarHidden)
			{
				NavigationToolbar.Visibility = ViewStates.Gone;
			}

			// Resizing the window keeps the content above the soft keyboard.
			Dialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
			return contentView;
		}

		public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			var fragment = CreateFragment(FragmentInfo.FragmentType);
			var fragmentJavaName = FragmentInfo.FragmentType.FragmentJavaName();

			SetViewModel(FragmentInfo.Request, fragment);

			var transaction = ChildFragmentManager.BeginTransaction();
			transaction.SetReorderingAllowed(true);
			// Uses the fragment's Java name as its tag, so the child can be found by name.
			transaction.Replace(Android.Resource.Id.Content, (Fragment)fragment, fragmentJavaName);
			transaction.CommitAllowingStateLoss();

			// The listener fires only on changes, so the icon for the first screen is set here.
			OnBackStackChanged();
		}

		public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			var dialog = new BackPressAwareDialog(this, Context, Theme);
			dialog.Window.SetDefaultStatusBarColor();

			return dialog;
		}

		#region FragmentManager.IOnBackStackChangedListener Implementation

		public void OnBackStackChanged()
		{
			// HidesNavigationIcon wins over both icons. At the root, a close id of int.MinValue
			// gives the back icon, 0 gives no icon, and any other id gives that drawable.
			if (HidesNavigationIcon)
			{
				NavigationToolbar.NavigationIcon = null;
			}
			else if (ChildFragmentManager.BackStackEntryCount < 1 && CloseIconResourceId != int.MinValue)
			{
				NavigationToolbar.NavigationIcon = GetNavigationCloseIcon();
			}
			else
			{
				NavigationToolbar.NavigationIcon = GetNavigationBackIcon();
			}
		}

		#endregion

		public override void OnDismiss(IDialogInterface dialog)
		{
			base.OnDismiss(dialog);
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}

		IMvxFragmentView CreateFragment(Type fragmentType)
		{
			try
			{
				var fragmentInfo = Java.Lang.Class.FromType(fragmentType);
				// The cast sits inside the try, so a fragment that is not an IMvxFragmentView is
				// also reported as an MvxException naming the type.
				return (IMvxFragmentView) ChildFragmentManager.FragmentFactory.Instantiate(
					fragmentInfo.ClassLoader,
					fragmentInfo.Name);
			}
			catch (Exception ex)
			{
				throw new MvxException(
					ex,
					$"Cannot create Fragment '{fragmentType}'.");
			}
		}

		static void SetViewModel(MvxViewModelRequest request, IMvxFragmentView fragmentView)
		{
			switch (request)
			{
				// A request that carries an instance is assigned directly; any other request lets
				// the fragment load its view model from the request.
				case MvxViewModelInstanceRequest instanceRequest:
				{
					fragmentView.ViewModel = instanceRequest.ViewModelInstance;
					break;
				}
				default:
				{
					fragmentView.LoadViewModelFrom(request);
					break;
				}
			}
		}

		Drawable GetNavigationCloseIcon()
		{
			// An id of 0 drops the cache without disposing it. Otherwise the first drawable loaded
			// is kept, so a later id change takes effect only after the id has been set to 0
			// again.
			if (CloseIconResourceId == 0)
			{
				_navigationCloseIcon = null;
				return _navigationCloseIcon;
			}

			if (_navigationCloseIcon != null)
				return _navigationCloseIcon;
			
			_navigationCloseIcon = Context.GetDrawable(CloseIconResourceId);
			// Both icons are tinted with the theme's primary contrast colour when first loaded and
			// then reused.
			_navigationCloseIcon.SetColorFilterSrcAtop(Colors.AppPrimaryContrastColor.ToPlatformColor());

			return _navigationCloseIcon;
		}

		Drawable GetNavigationBackIcon()
		{
			if (_navigationBackIcon != null)
				return _navigationBackIcon;

			_navigationBackIcon = Context.GetDrawable(Resource.Drawable.backbutton);
			_navigationBackIcon.SetColorFilterSrcAtop(Colors.AppPrimaryContrastColor.ToPlatformColor());

			return _navigationBackIcon;
		}

		protected override void Dispose(bool disposing)
		{
			if (_disposed)
				return;

			_disposed = true;
			// The cached icons belong to this fragment and are disposed with it; the toolbar is
			// only dereferenced.
			if (disposing)
			{
				NavigationToolbar = null;
				_navigationBackIcon?.Dispose();
				_navigationBackIcon = null;
				_navigationCloseIcon?.Dispose();
				_navigationCloseIcon = null;
			}
			base.Dispose(disposing);
		}
		
		class BackPressAwareDialog : Android.App.Dialog
		{
			readonly IOnBackPressHandlerFragment _fragment;
			public BackPressAwareDialog(IOnBackPressHandlerFragment fragment, Context context, int themeResId) : base(context, themeResId)
			{
				_fragment = fragment;
			}

			protected BackPressAwareDialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
			{
			}

			/// <summary>
			/// Gives the fragment the first chance; the base behaviour runs only when the fragment
			/// returns false.
			/// </summary>
			public override void OnBackPressed()
			{
				if (_fragment.OnBackPressed())
					return;

				base.OnBackPressed();
			}
		}
	}
}
