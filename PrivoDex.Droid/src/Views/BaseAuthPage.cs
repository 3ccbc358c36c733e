/*
 * Base fragment for the auth wizard screens. It wraps each subclass layout in a ConstraintLayout
 * and lays extra views over it: a validation notification banner, an optional pull-to-dismiss bar
 * and a back button. OnCreateView builds the container, then OnViewCreated runs SetupView before
 * SetBindings, because the bindings target views that SetupView creates. Edit texts registered
 * through SetInputEditTextStyle share the _inputViews list, and their borders switch to the warn
 * color while the notification is shown. Dismissal of a parent NavigationPageSheetFragment runs
 * the view model's DismissWizardCommand, and OnBackPressed closes the view model through the
 * navigation service.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Content;
using Java.Lang;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Converters;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ViewModels;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Extensions;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Platforms.Android.WeakSubscription;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    /// <summary>
    /// Generic page whose view model must derive from BaseAuthViewModel, so members such as
    /// HasValidationError, UserCanDismissWizard and DismissWizardCommand can be used without casts.
    /// </summary>
    public abstract class BaseAuthPage<TViewModel> : MvxFragment<TViewModel>, IOnBackPressHandlerFragment where TViewModel : BaseAuthViewModel
    {
        private readonly IAppConfigManager _appConfigManager = Mvx.IoCProvider.Resolve<IAppConfigManager>();
        private readonly int _layoutId;
        /// <summary>
        /// Edit texts that SetInputEditTextStyle registered with highlightOnError, recolored
        /// together by UpdateInputViewBorders; the views stay owned by the layout, so Dispose only
        /// clears the list.
        /// </summary>
        private readonly List<View> _inputViews = new List<View>();

        private View _notificationView;
        private TextView _notificationTitle;
        private TextView _notificationMessage;
        /// <summary>
        /// Backing value for NotificationVisibility; it is written only inside the animation
        /// listener's callback, not when the setter is called.
        /// </summary>
        private ViewStates _notificationViewVisibility;
        private ImageButton _notificationDismissButton;

        private Button _backButton;
        private ICommand _backButtonCommand;
        private IDisposable _backButtonSubscription;
        private bool _disposed;

        /// <summary>
        /// layoutId is the layout resource that OnCreateView inflates inside the generated
        /// container.
        /// </summary>
        public BaseAuthPage(int layoutId)
        {
            _layoutId = layoutId;
        }

        /// <summary>
        /// Constructor used by the Android runtime when it rebuilds the managed wrapper from a Java
        /// handle; it leaves _layoutId at zero.
        /// </summary>
        protected BaseAuthPage(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership trasfer) : base(javaReference, trasfer) { }

        public ViewStates NotificationVisibility
        {
            get => _notificationViewVisibility;
            // Shows or hides the banner by fading its alpha over 300 ms instead of changing its
            // layout visibility; any value other than Visible fades to 0. The border update is
            // posted to a Handler so it runs on a later pass of the current looper, not inside the
            // binding update. The getter keeps returning the old value until the listener callback
            // assigns the new one.
            set
            {
                new Handler().Post(() => UpdateInputViewBorders(value == ViewStates.Visible));

                _notificationView.Animate().Alpha(value == ViewStates.Visible ? 1 : 0).SetDuration(300).SetListener(new AnimatorListener(() =>
                {
                    _notificationViewVisibility = value;
                }));
            }
        }

        public string NotificationTitle
        {
            get => _notificationTitle.Text;
            set => _notificationTitle.Text = value;
        }


        public string NotificationMessage
        {
            get => _notificationMessage.Text;
            set => _notificationMessage.Text = value;
        }

        public ViewStates BackButtonVisibility
        {
            // Before AddBackButton has run there is no button, so the getter reports Visible and
            // the setter does nothing.
            get => _backButton?.Visibility ?? ViewStates.Visible;
            set
            {
                if (_backButton == null)
                    return;

                _backButton.Visibility = value;
            }
        }

        public ICommand BackButtonCommand
        {
            get => _backButtonCommand;
            set
            {
                // Assigning the same command reference again is ignored; BackButtonClick_Handler
                // reads this property on every click, so a new command takes effect at the next
                // tap.
                if (_backButtonCommand == value)
                    return;

                _backButtonCommand = value;
            }
        }

        protected IAppConfigManager AppConfigManager => _appConfigManager;
        protected IAppColorTheme AppColorTheme => _appConfigManager.RemoteConfig.Colors;
        /// <summary>
        /// Valid only after OnCreateView, because the cast depends on the root view being the
        /// ConstraintLayout built there; before that it yields null.
        /// </summary>
        protected ConstraintLayout ContainerView => View as ConstraintLayout;

        /// <summary>
        /// Horizontal inset for the notification banner, 40 dp converted to pixels for the current
        /// context; subclasses may override it.
        /// </summary>
        protected virtual int DefaultContentMargin => (int)Context.ConvertDpToPx(40);

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base call's return value is discarded; it is made only so the MvvmCross fragment
            // runs its own setup before the page inflates through BindingInflate.
            base.OnCreateView(inflater, container, savedInstanceState);
            // The generated id and the MatchParent size let the Add* methods constrain overlays
            // against this container by id.
            var constraintLayout = new ConstraintLayout(Context)
            {
                Id = View.GenerateViewId(),
                Tag = "_" + nameof(ContainerView),
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };

            // Inflated with attachToRoot false so the view can be added to the new container
            // instead of to the framework-supplied parent.
            var view = this.BindingInflate(_layoutId, container, false);
            // ConstraintSet.Clone requires every child of the ConstraintLayout to have an id, so a
            // layout root without one (-1) is given a generated id.
            if (view.Id == -1) //make sure this view has an id
                view.Id = View.GenerateViewId();

            constraintLayout.AddView(view);

            return constraintLayout;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // SetupView must come first: the bindings need _notificationDismissButton, and the
            // NotificationVisibility setter touches _notificationView.
            SetupView();
            SetBindings();

            // The handler is added for every view creation. Dispose and OnBackPressed remove it,
            // and it is removed before being added so a recreated view holds one subscription.
            if (ParentFragment is NavigationPageSheetFragment navigationPageSheetFragment)
            {
                navigationPageSheetFragment.DismissEvent -= PageSheetFragment_DismissEvent;
                navigationPageSheetFragment.DismissEvent += PageSheetFragment_DismissEvent;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the views are released and the dismiss
            // handler is removed only once.
            if (_disposed)
                return;

            _disposed = true;

            // Managed members are released only on an explicit dispose, not when called with
            // disposing false.
            if (disposing)
            {
                _notificationTitle?.Dispose();
                _notificationTitle = null;

                _notificationMessage?.Dispose();
                _notificationMessage = null;

                _notificationView?.Dispose();
                _notificationView = null;

                _inputViews.Clear();

                _notificationDismissButton?.Dispose();
                _notificationDismissButton = null;

                // Disposing the weak subscription detaches BackButtonClick_Handler from the back
                // button's Click event.
                _backButtonSubscription?.Dispose();
                _backButtonSubscription = null;

                if (ParentFragment is NavigationPageSheetFragment navigationPageSheetFragment)
                {
                    navigationPageSheetFragment.DismissEvent -= PageSheetFragment_DismissEvent;
                }
            }

            base.Dispose(disposing);
        }

        protected virtual void SetPrimaryButtonStyle(Button button)
        {
            button.TextSize = AppFontSizes.XL;
            button.SetPrimaryButtonStyle();
        }

        protected virtual void SetSecondaryButtonStyle(Button button)
        {
            button.TextSize = AppFontSizes.XL;
            button.SetSecondaryButtonStyle();
        }

        protected virtual void SetGuidanceTextViewStyle(TextView textView)
        {
            textView.SetTextColor(AppColorTheme.AppGrayColor.ToPlatformColor());
            textView.TextSize = AppFontSizes.XL;
            textView.SetCustomTypeFace(textView.Typeface.Style);
        }

        /// <summary>
        /// Adds 30 dp dividers between the children and applies the description style to each
        /// direct child that is a TextView; nested views and other child types are skipped.
        /// </summary>
        protected virtual void SetDescriptionLabelStackStyle(LinearLayout linearLayout)
        {
            linearLayout.EnableDividers((int)Context.ConvertDpToPx(30));

            for (var i = 0; i < linearLayout.ChildCount; i++)
            {
                if (linearLayout.GetChildAt(i) is TextView textView)
                {
                    SetDescriptionTextViewStyle(textView);
                }
            }
        }

        protected virtual void SetDescriptionTextViewStyle(TextView textView)
        {
            textView.TextSize = AppFontSizes.XXXL;
            textView.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            textView.SetCustomTypeFace(textView.Typeface.Style);
        }

        /// <summary>
        /// Uses the same 1 dp width and 15 dp radius as UpdateInputViewBorders, so the black border
        /// set here matches the one restored when the notification hides.
        /// </summary>
        protected virtual void SetInputEditTextStyle(EditText editText, bool highlightOnError = false)
        {
            float borderWidth = Context.ConvertDpToPx(1);
            float cornerRadius = Context.ConvertDpToPx(15);
            editText.TextSize = AppFontSizes.XL;

            editText.SetBorder((int)borderWidth, Color.Black, cornerRadius: (int)cornerRadius);

            // Calling this twice with highlightOnError for the same view adds it twice; each
            // border update then sets that view's border twice with identical values.
            if (highlightOnError)
                _inputViews.Add(editText);
        }

        private void SetupView()
        {
            // The background is set on the container returned from OnCreateView, behind the
            // inflated layout.
            View.Background = new ColorDrawable(Color.White);

            AddNotificationView();
            AddPullToDismissBar();
            AddBackButton();
        }

        private void AddNotificationView()
        {
            // The banner starts fully transparent (Alpha 0) and appears only when
            // NotificationVisibility fades it in.
            var notificationView = new RelativeLayout(Context)
            {
                Id = View.GenerateViewId(),
                Tag = "_NotificationView",
                LayoutParameters = new ConstraintLayout.LayoutParams(ConstraintLayout.LayoutParams.MatchParent, ConstraintLayout.LayoutParams.WrapContent),
                Alpha = 0
            };

            _notificationView = notificationView;

            // The outer layout draws a 1 dp warn-color border; the inner container below is inset
            // by the same stroke width on every side so the border stays visible around its white
            // fill.
            notificationView.SetBorder((int)Context.ConvertDpToPx(1), AppColorTheme.AppWarnColor.ToPlatformColor());
            ContainerView.AddView(notificationView);



            var strokeWidth = (int)Context.ConvertDpToPx(1);

            var internalContainerView = new LinearLayout(Context)
            {
                LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent)
                {
                    TopMargin = strokeWidth,
                    BottomMargin = strokeWidth,
                    LeftMargin = strokeWidth,
                    RightMargin = strokeWidth
                },
                Orientation = Orientation.Vertical,
                Background = new ColorDrawable(Color.White)
            };

            internalContainerView.EnableDividers((int)Context.ConvertDpToPx(8));
            var padding = (int)Context.ConvertDpToPx(8);
            internalContainerView.SetPadding(padding, padding, padding, padding);
            notificationView.AddView(internalContainerView);

            _notificationTitle = new TextView(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Gravity = GravityFlags.CenterHorizontal,
                TextSize = AppFontSizes.L,
                Text = LocalizationResources.AuthErrorNotificationTitleText,
                Typeface = Typeface.DefaultBold
            };
            _notificationTitle.SetTextColor(AppColorTheme.AppWarnColor.ToPlatformColor());
            _notificationTitle.SetCustomTypeFace(_notificationTitle.Typeface.Style);
            internalContainerView.AddView(_notificationTitle);

            _notificationMessage = new TextView(Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                Gravity = GravityFlags.CenterHorizontal,
                TextSize = AppFontSizes.L,
                Text = LocalizationResources.AuthErrorNotificationTitleText,
                Typeface = Typeface.Default
            };
            _notificationMessage.SetTextColor(AppColorTheme.DefaultTextColor.ToPlatformColor());
            _notificationMessage.SetCustomTypeFace(_notificationMessage.Typeface.Style);
            internalContainerView.AddView(_notificationMessage);

            // The margins place the dismiss icon 8 dp in from the banner's top and right edges.
            var layoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent)
            {
                TopMargin = (int)Context.ConvertDpToPx(8),
                RightMargin = (int)Context.ConvertDpToPx(8)
            };

            var noticationViewDismisDrawable = Context.GetDrawable(Resource.Drawable.connectivitywarningcloseicon);
            noticationViewDismisDrawable.SetColorFilterSrcAtop(AppColorTheme.DefaultTextColor.ToPlatformColor(), true);
            _notificationDismissButton = new ImageButton(Context)
            {
                LayoutParameters = layoutParams,
                Background = null
            };
            _notificationDismissButton.SetImageDrawable(noticationViewDismisDrawable);
            // The rules are added to the same LayoutParams object already assigned to the button,
            // so they apply once the button is added to the parent.
            layoutParams.AddRule(LayoutRules.AlignParentTop);
            layoutParams.AddRule(LayoutRules.AlignParentRight);
            notificationView.AddView(_notificationDismissButton);

            // Cloning first copies the constraints of every current child, so applying the set
            // keeps the existing layout and adds only the banner's: 105 dp below the top, with
            // DefaultContentMargin on both sides.
            var internalContainerConstraints = new ConstraintSet();
            internalContainerConstraints.Clone(ContainerView);
            internalContainerConstraints.Connect(notificationView.Id, ConstraintSet.Top, ContainerView.Id, ConstraintSet.Top, (int)Context.ConvertDpToPx(105));
            internalContainerConstraints.Connect(notificationView.Id, ConstraintSet.Left, ContainerView.Id, ConstraintSet.Left, DefaultContentMargin);
            internalContainerConstraints.Connect(notificationView.Id, ConstraintSet.Right, ContainerView.Id, ConstraintSet.Right, DefaultContentMargin);
            internalContainerConstraints.ApplyTo(ContainerView);

        }

        private void AddLordalixPoweredWatermark()
        {
            var logoImage = new ImageView(Context)
            {
                Id = View.GenerateViewId(),
                Tag = "_WatermarkImageView",
                LayoutParameters = new ConstraintLayout.LayoutParams((int)Context.ConvertDpToPx(50), (int)Context.ConvertDpToPx(23))
            };
            logoImage.SetScaleType(ImageView.ScaleType.FitCenter);
            logoImage.SetImageResource(Resource.Drawable.mhubpowered50x23);

            ContainerView.AddView(logoImage);

            var layoutConstraints = new ConstraintSet();
            layoutConstraints.Clone(ContainerView);

            layoutConstraints.Connect(logoImage.Id, ConstraintSet.Bottom, ContainerView.Id, ConstraintSet.Bottom, (int)Context.ConvertDpToPx(20));
            layoutConstraints.Connect(logoImage.Id, ConstraintSet.Left, ContainerView.Id, ConstraintSet.Left);
            layoutConstraints.Connect(logoImage.Id, ConstraintSet.Right, ContainerView.Id, ConstraintSet.Right);
            layoutConstraints.ApplyTo(ContainerView);
        }

        private void AddPullToDismissBar()
        {
            // The bar is added only when the view model lets the user dismiss the wizard.
            if (ViewModel.UserCanDismissWizard == false)
                return;

            var sliderBackgroundDrawable = new GradientDrawable();
            sliderBackgroundDrawable.SetColor((int)AppColorTheme.AppGrayColor.ToPlatformColor());
            sliderBackgroundDrawable.SetCornerRadius(2f);

            var pullToDismissBar = new View(Context)
            {
                Id = View.GenerateViewId(),
                Tag = "_PullToDismissBar",
                Background = sliderBackgroundDrawable,
                LayoutParameters = new ViewGroup.LayoutParams((int)Context.ConvertDpToPx(30), (int)Context.ConvertDpToPx(4))
            };

            ContainerView.AddView(pullToDismissBar);

            // Connecting both the left and right sides with no margin centers the 30 by 4 dp bar
            // horizontally, 8 dp below the container's top.
            var pullDismissLayout = new ConstraintSet();
            pullDismissLayout.Clone(ContainerView);
            pullDismissLayout.Connect(pullToDismissBar.Id, ConstraintSet.Top, ContainerView.Id, ConstraintSet.Top, (int)Context.ConvertDpToPx(8));
            pullDismissLayout.Connect(pullToDismissBar.Id, ConstraintSet.Left, ContainerView.Id, ConstraintSet.Left);
            pullDismissLayout.Connect(pullToDismissBar.Id, ConstraintSet.Right, ContainerView.Id, ConstraintSet.Right);
            pullDismissLayout.ApplyTo(ContainerView);
        }

        private void AddBackButton()
        {
            _backButton = new Button(Context)
            {
                Id = View.GenerateViewId(),
                Tag = "_BackButton",
                Background = null,
                Text = LocalizationResources.BackButtonTitle,
                TextSize = AppFontSizes.M,
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
            };

            // A ColorStateList takes the first state set that matches, so the empty default entry
            // must stay last; a disabled or pressed button gets the gray at 0.8 times its alpha,
            // and any other state gets the plain gray.
            var states = new int[][]
            {
                new[] { -global::Android.Resource.Attribute.StateEnabled }, //disabled
                new[] { global::Android.Resource.Attribute.StatePressed },  //pressed
                new int[] { }             // default
            };

            var color = new[]
            {
                (int)AppColorTheme.AppGrayColor.MultiplyAlpha(.8f).ToPlatformColor(),
                (int)AppColorTheme.AppGrayColor.MultiplyAlpha(.8f).ToPlatformColor(),
                (int)AppColorTheme.AppGrayColor.ToPlatformColor()
            };

            var colorList = new ColorStateList(states, color);
            _backButton.SetTextColor(colorList);
            _backButton.SetAllCaps(false);
            // These padding values are raw pixels, not converted from dp like the other sizes in
            // this class.
            _backButton.SetPadding(10, 10, 10, 10);

            // The click is attached through an MvvmCross weak subscription, and the returned
            // handle is kept so Dispose can detach it.
            _backButtonSubscription = _backButton.WeakSubscribe(nameof(_backButton.Click), BackButtonClick_Handler);

            ContainerView.AddView(_backButton);

            var backButtonLayout = new ConstraintSet();
            backButtonLayout.Clone(ContainerView);
            // Pinned to the container's top-left corner with no margins.
            backButtonLayout.Connect(_backButton.Id, ConstraintSet.Top, ContainerView.Id, ConstraintSet.Top);
            backButtonLayout.Connect(_backButton.Id, ConstraintSet.Left, ContainerView.Id, ConstraintSet.Left);
            backButtonLayout.ApplyTo(ContainerView);
        }

        private void SetBindings()
        {
            var bindingSet = this.CreateBindingSet<BaseAuthPage<TViewModel>, TViewModel>();

            // The converter is built from Visible and Gone, mapping HasValidationError to the
            // banner state; Gone makes the setter fade the banner to alpha 0.
            bindingSet.Bind(this)
                      .For(page => page.NotificationVisibility)
                      .To(vm => vm.HasValidationError)
                      .WithConversion(new ToggleValueConverter<ViewStates>(ViewStates.Visible, ViewStates.Gone), null);

            bindingSet.Bind(this)
                      .For(page => page.NotificationMessage)
                      .To(vm => vm.ValidationErrorMessage);

            // Tapping the banner's close icon runs ResetValidationErrorCommand rather than hiding
            // the banner directly; the banner fades out when the view model's error state changes
            // through the binding above.
            bindingSet.Bind(_notificationDismissButton).For(button => button.BindClick()).To(vm => vm.ResetValidationErrorCommand);

            bindingSet.Apply();
        }

        private void UpdateInputViewBorders(bool highlight)
        {
            float borderWidth = Context.ConvertDpToPx(1);
            float cornerRadius = Context.ConvertDpToPx(15);
            // Example: highlight true gives every registered input a 1 dp, 15 dp-radius border in
            // the theme's warn color; false restores black.
            var borderColor = highlight ? AppColorTheme.AppWarnColor.ToPlatformColor() : Color.Black;

            foreach (var editText in _inputViews)
            {
                editText.SetBorder((int)borderWidth, borderColor, cornerRadius: (int)cornerRadius);
            }
        }

        private void PageSheetFragment_DismissEvent(object sender, EventArgs e)
        {
            // Runs when the parent sheet raises DismissEvent and passes false to the view model's
            // dismiss command.
            ViewModel.DismissWizardCommand.Execute(false);
        }

        private void BackButtonClick_Handler(object sender, EventArgs args)
        {
            // Does nothing when no command has been assigned or when the command reports it cannot
            // run; the command always receives a null parameter.
            if (BackButtonCommand == null)
                return;

            if (!BackButtonCommand.CanExecute(null))
                return;

            BackButtonCommand.Execute(null);
        }

        public virtual bool OnBackPressed()
        {
            // The dismiss handler is removed before closing, so a later DismissEvent from the
            // parent sheet no longer runs DismissWizardCommand for this page.
            if (ParentFragment is NavigationPageSheetFragment navigationPageSheetFragment)
            {
                navigationPageSheetFragment.DismissEvent -= PageSheetFragment_DismissEvent;
            }

            // Closes this page's view model through the navigation service and returns true in
            // every case.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(ViewModel);

            return true;
        }
    }
}
