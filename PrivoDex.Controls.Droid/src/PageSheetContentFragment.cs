/*
 * Wraps the content view in a ConstraintLayout and overlays a pull-to-dismiss bar and a back
 * button pinned with constraint sets. The back button runs BackButtonCommand with its parameter,
 * and its enabled state is re-read from CanExecute whenever the command or the parameter is
 * assigned. A dismiss event from a parent modal navigation fragment runs DismissCommand if it can
 * execute. The dismiss-event handler is attached in OnViewCreated and the click subscription in
 * AddBackButton, and both are released on dispose.
 */
using System;
using System.Windows.Input;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Models.ValueObjects;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.WeakSubscription;
using Xamarin.Essentials;

namespace PrivoDex.Controls.Droid.Controls
{
    public abstract class PageSheetContentFragment : ContentFragment
    {
        ICommand _backButtonCommand;
        ICommand _dismissCommand;

        object _backButtonCommandParameter;
        object _dismissCommandParameter;

        /// <summary>
        /// Weak click subscription on the back button; disposing it detaches
        /// BackButtonClick_Handler.
        /// </summary>
        IDisposable _backButtonSubscription;

        /// <summary>
        /// A separate flag from the base's, so this class's cleanup also runs once.
        /// </summary>
        bool _disposed;

        public PageSheetContentFragment(int layoutId) : base(layoutId)
        {
        }

        #region DISPOSE

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                _backButtonSubscription?.Dispose();
                _backButtonSubscription = null;

                if (NavigationModalFragment != null)
                {
                    NavigationModalFragment.DismissEvent -= NavigationModalFragment_DismissEvent;
                }
            }

            base.Dispose(disposing);
        }

        #endregion DISPOSE

        #region VIEW LIFECYCLE

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The container copies the wrapped view's width and height, so it sizes like the
            // content.
            var constraintLayout = new ConstraintLayout(Context)
            {
                Id = View.GenerateViewId(),
                Tag = "_ContainerView",
                LayoutParameters = new ViewGroup.LayoutParams(view.LayoutParameters.Width, view.LayoutParameters.Height)
            };

            // ConstraintSet.Clone requires every child of the layout to have an id, so a content
            // view without one (View.NoId, -1) is given one.
            if (view.Id == -1)
            {
                view.Id = View.GenerateViewId();
            }

            constraintLayout.AddView(view);

            return constraintLayout;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();

            if (NavigationModalFragment != null)
            {
                // Removing before adding means a recreated view never leaves two dismiss handlers
                // attached.
                NavigationModalFragment.DismissEvent -= NavigationModalFragment_DismissEvent;
                NavigationModalFragment.DismissEvent += NavigationModalFragment_DismissEvent;
            }
        }

        #endregion VIEW LIFECYCLE

        protected PageSheetContentFragment(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        #region PROPERTIES

        public ViewStates BackButtonVisibility
        {
            get
            {
                // Reports Visible until the button exists, and writes made before OnViewCreated
                // are dropped.
                return BackButton?.Visibility ?? ViewStates.Visible;
            }

            set
            {
                if (BackButton == null)
                {
                    return;
                }

                BackButton.Visibility = value;
            }
        }

        public ICommand BackButtonCommand
        {
            get
            {
                return _backButtonCommand;
            }

            set
            {
                if (_backButtonCommand == value)
                {
                    return;
                }

                _backButtonCommand = value;
                // Enabled state is refreshed only here and when the parameter changes;
                // CanExecuteChanged is not observed.
                UpdateBackButtonEnabledState();
            }
        }

        public object BackButtonCommandParameter
        {
            get
            {
                return _backButtonCommandParameter;
            }

            set
            {
                if (_backButtonCommandParameter == value)
                {
                    return;
                }

                _backButtonCommandParameter = value;
                UpdateBackButtonEnabledState();
            }
        }

        public ICommand DismissCommand
        {
            get
            {
                return _dismissCommand;
            }

            set
            {
                if (_dismissCommand == value)
                {
                    return;
                }

                // Unlike the back command, the dismiss command has no control state to update.
                _dismissCommand = value;
            }
        }

        public object DismissCommandParameter
        {
            get
            {
                return _dismissCommandParameter;
            }

            set
            {
                if (_dismissCommandParameter == value)
                {
                    return;
                }

                _dismissCommandParameter = value;
            }
        }

        public INavigationModalFragment NavigationModalFragment
        {
            get
            {
                // Null unless the parent navigation fragment is a modal one, in which case dismiss
                // events are not handled.
                return NavigationFragment as INavigationModalFragment;
            }
        }

        protected ConstraintLayout ContainerView
        {
            get
            {
                // The ConstraintLayout returned from OnCreateView; it is null before the view
                // exists.
                return View as ConstraintLayout;
            }
        }

        #endregion PROPERTIES

        #region CREATE VIEWS

        protected virtual void AddPullToDismissBar()
        {
            var drawable = new GradientDrawable();
            drawable.SetColor((int)AppColorTheme.AppGrayColor.ToPlatformColor());
            // A 30 x 4 dp gray bar with a corner radius of 2, placed 8 dp below the top and
            // centred by its left and right connections. At a density of 2 it is 60 x 8 px with a
            // 16 px top margin.
            drawable.SetCornerRadius(2);

            var pullToDismissBar = new View(Context)
            {
                Id = View.GenerateViewId(),
                Tag = $"_PullToDismissBar",
                Background = drawable,
                LayoutParameters = new ViewGroup.LayoutParams((int)Context.ConvertDpToPx(30), (int)Context.ConvertDpToPx(4))
            };

            ContainerView.AddView(pullToDismissBar);

            var constraintSet = new ConstraintSet();
            // Cloning captures the constraints already on the container's children, so constraints
            // set by earlier calls survive ApplyTo.
            constraintSet.Clone(ContainerView);
            constraintSet.Connect(pullToDismissBar.Id, (int)ConstraintSet.Top, ContainerView.Id, (int)ConstraintSet.Top, (int)Context.ConvertDpToPx(8));
            constraintSet.Connect(pullToDismissBar.Id, (int)ConstraintSet.Left, ContainerView.Id, (int)ConstraintSet.Left);
            constraintSet.Connect(pullToDismissBar.Id, (int)ConstraintSet.Right, ContainerView.Id, (int)ConstraintSet.Right);
            constraintSet.ApplyTo(ContainerView);
        }

        protected virtual void AddBackButton()
        {
            BackButton = new Button(Context)
            {
                Id = View.GenerateViewId(),
                Tag = $"_BackButton",
                Background = null,
                Text = LocalizationResources.BackButtonTitle,
                TextSize = (float)AppFontSizes.M,
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
            };

            // A ColorStateList uses the first state set that matches: disabled, then pressed, then
            // the empty default set.
            int[][] states =
            {
                new [] {
                    -Android.Resource.Attribute.StateEnabled
                },
                new [] {
                    Android.Resource.Attribute.StatePressed
                },
                new int[]{ }
            };

            // Disabled and pressed states get DarkGray at 80% alpha, and every other state gets
            // plain DarkGray.
            int[] colors =
            {
                (int)Android.Graphics.Color.DarkGray.ToSystemColor().MultiplyAlpha(0.8f).ToPlatformColor(),
                (int)Android.Graphics.Color.DarkGray.ToSystemColor().MultiplyAlpha(0.8f).ToPlatformColor(),
                (int)Android.Graphics.Color.DarkGray
            };

            var myList = new Android.Content.Res.ColorStateList(states, colors);

            BackButton.SetTypeface(BackButton.Typeface, Android.Graphics.TypefaceStyle.Bold);
            BackButton.SetTextColor(myList);
            BackButton.SetAllCaps(false);
            BackButton.SetPadding(10, 10, 10, 10);
            // Weak subscription, released in Dispose.
            _backButtonSubscription = BackButton.WeakSubscribe(nameof(BackButton.Click), BackButtonClick_Handler);

            ContainerView.AddView(BackButton);

            var constraintSet = new ConstraintSet();
            constraintSet.Clone(ContainerView);
            // Pinned to the container's top-left corner with no margin.
            constraintSet.Connect(BackButton.Id, (int)ConstraintSet.Top, ContainerView.Id, (int)ConstraintSet.Top);
            constraintSet.Connect(BackButton.Id, (int)ConstraintSet.Left, ContainerView.Id, (int)ConstraintSet.Left);
            constraintSet.ApplyTo(ContainerView);
        }

        #endregion CREATE VIEWS

        protected Button BackButton { get; private set; }

        void SetupView()
        {
            // These methods changes ContainerView constraints.
            // Do not change execution orders.
            AddPullToDismissBar();
            AddBackButton();
        }

        void NavigationModalFragment_DismissEvent(object sender, EventArgs e)
        {
            // Runs only when a command is set and CanExecute returns true for the current
            // parameter.
            if (DismissCommand?.CanExecute(DismissCommandParameter) == true)
            {
                DismissCommand.Execute(DismissCommandParameter);
            }
        }

        void UpdateBackButtonEnabledState()
        {
            if (BackButton == null)
            {
                return;
            }

            // With no command the button stays enabled, but clicking it does nothing.
            if (BackButtonCommand == null)
            {
                BackButton.Enabled = true;
                return;
            }

            BackButton.Enabled = BackButtonCommand.CanExecute(BackButtonCommandParameter);
        }

        void BackButtonClick_Handler(object sender, EventArgs args)
        {
            if (BackButtonCommand == null)
            {
                return;
            }

            // CanExecute is checked again at click time, because the enabled state is refreshed
            // only when the command or the parameter is set.
            if (!BackButtonCommand.CanExecute(BackButtonCommandParameter))
            {
                return;
            }

            BackButtonCommand.Execute(BackButtonCommandParameter);
        }
    }

    /// <summary>
    /// Adds typed view model access and a typed fluent binding set; unlike the ContentFragment
    /// variant, it adds no bindings of its own.
    /// </summary>
    public abstract class PageSheetContentFragment<TViewModel> : PageSheetContentFragment, MvvmCross.Platforms.Android.Views.IMvxFragmentView<TViewModel>
        where TViewModel : class, MvvmCross.ViewModels.IMvxViewModel
    {
        protected PageSheetContentFragment(int rootLayoutId)
         : base(rootLayoutId)
        {
        }

        protected PageSheetContentFragment(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public new TViewModel ViewModel
        {
            // The cast throws if the bound view model is not a TViewModel.
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        public MvvmCross.Binding.BindingContext.MvxFluentBindingDescriptionSet<MvvmCross.Platforms.Android.Views.IMvxFragmentView<TViewModel>, TViewModel> CreateBindingSet()
        {
            return this.CreateBindingSet<MvvmCross.Platforms.Android.Views.IMvxFragmentView<TViewModel>, TViewModel>();
        }
    }
}
