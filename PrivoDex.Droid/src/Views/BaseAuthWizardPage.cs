/*
 * Base fragment for the auth wizard steps that adds a step indicator along the top of the page's
 * container and keeps it in line with the view model. OnViewCreated builds the indicator, pins it
 * with constraints, then binds TotalStepCount and CurrentStepIndex. Both properties pass straight
 * through to the indicator view, and Dispose releases that view once.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Views.Renderers;
using MvvmCross.Binding.BindingContext;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views
{
    public abstract class BaseAuthWizardPage<TViewModel> : BaseAuthPage<TViewModel>
        where TViewModel : BaseAuthWizardViewModel
    {
        /// <summary>
        /// Created in SetupView and cleared on dispose. The two step properties read and write it,
        /// so they only work between those two points.
        /// </summary>
        private AuthWizardStepStackView _authWizardStepStackView;
        private bool _disposed;

        public BaseAuthWizardPage(int layoutId) : base(layoutId)
        {
        }

        protected BaseAuthWizardPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int TotalStepCount
        {
            get
            {
                return _authWizardStepStackView.TotalStepCount;
            }
            set
            {
                _authWizardStepStackView.TotalStepCount = value;
            }
        }

        public int CurrentStepIndex
        {
            get
            {
                return _authWizardStepStackView.CurrentStepIndex;
            }
            set
            {
                _authWizardStepStackView.CurrentStepIndex = value;
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        /// <summary>
        /// The _disposed flag makes repeated calls return early, so the indicator is disposed and
        /// the base is called just once. The indicator is only touched when disposing is true,
        /// since other managed objects should not be used from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                _authWizardStepStackView?.Dispose();
                _authWizardStepStackView = null;
            }

            base.Dispose(disposing);
        }

        private void SetupView()
        {
            // The height is 25 dp converted to pixels for the device density, for example 50 px at
            // density 2. The id is generated because the constraints below refer to the view by
            // id.
            _authWizardStepStackView = new AuthWizardStepStackView(Context)
            {
                Id = Android.Views.View.GenerateViewId(),
                Tag = "_AuthWizardStepStackView",
                LayoutParameters = new ConstraintLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)Context.ConvertDpToPx(25)),
                StepColor = AppColorTheme.AppGrayColor.ToPlatformColor(),
                StepHighlightColor = AppColorTheme.AppSecondaryColor.ToPlatformColor()
            };
            ContainerView.AddView(_authWizardStepStackView);

            // Cloning the container's current constraints first keeps the constraints of its
            // existing children. The indicator is then pinned to the top, left and right edges
            // with DefaultContentMargin, and the whole set is applied back.
            var constraintSet = new ConstraintSet();
            constraintSet.Clone(ContainerView);
            constraintSet.Connect(_authWizardStepStackView.Id, ConstraintSet.Top, ContainerView.Id, ConstraintSet.Top, DefaultContentMargin);
            constraintSet.Connect(_authWizardStepStackView.Id, ConstraintSet.Left, ContainerView.Id, ConstraintSet.Left, DefaultContentMargin);
            constraintSet.Connect(_authWizardStepStackView.Id, ConstraintSet.Right, ContainerView.Id, ConstraintSet.Right, DefaultContentMargin);
            constraintSet.ApplyTo(ContainerView);
        }

        private void SetBindings()
        {
            var set = this.CreateBindingSet<BaseAuthWizardPage<TViewModel>, TViewModel>();

            set.Bind(this).For(page => page.TotalStepCount)
               .To(vm => vm.TotalStepCount);

            set.Bind(this).For(page => page.CurrentStepIndex)
               .To(vm => vm.CurrentStepIndex);

            set.Apply();
        }
    }
}
