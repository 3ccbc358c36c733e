/*
 * Shows who liked and who did not like an availability post as two lists, with the like and unlike
 * buttons acting as tabs. OnViewCreated runs SetupView before SetBindings because the binding set
 * targets _saveButton, which only SetupView creates. Clicking a button fades its list in, hides
 * the other list, shades the chosen button darker, and shows the empty label when that list has no
 * users. The button text comes from the two list counts. The toolbar save button runs the view
 * model's copy-names command and takes its title from the view model.
 */
using Android.Animation;
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using FFImageLoading.Cross;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Controls.Droid.Framework.Interfaces.Holders;
using PrivoDex.Controls.Droid.Models.Delegates;
using PrivoDex.Controls.Droid.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.WeakSubscription;
using System;
using System.Linq;
using Android.Views;
using Android.Widget;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views {
    [MvxFragmentPresentation(FragmentHostViewType = typeof(ChannelFeedItemDetailPage), AddToBackStack = true)]
    [Register("AvailabilityResponsesPage")]
    public class AvailabilityResponsesPage : ContentFragment<AvailabilityResponseViewModel> {
        /// <summary>
        /// Weak click subscriptions on the two tab buttons, kept so Dispose can detach them.
        /// </summary>
        private IDisposable _likeButtonSubscription;
        private IDisposable _unlikeButtonSubscription;

        /// <summary>
        /// Makes Dispose idempotent: a second call returns before it touches the subscriptions or
        /// the base class.
        /// </summary>
        private bool _disposed;
        private NavigationToolbarItem _saveButton;

        public AvailabilityResponsesPage() : base(Resource.Layout.AvailabilityResponsesPage) {
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        protected override void Dispose(bool disposing) {
            if (_disposed) {
                return;
            }

            _disposed = true;

            if (disposing) {
                _likeButtonSubscription?.Dispose();
                _likeButtonSubscription = null;

                _unlikeButtonSubscription?.Dispose();
                _unlikeButtonSubscription = null;

                // Butttons
                _saveButton = null;
            }

            base.Dispose(disposing);
        }

        private void SetupView() {
            _saveButton = new NavigationToolbarItem() {
                Title = LocalizationResources.SaveButtonTitle
            };

            NavigationToolbarItems.Add(_saveButton);

            PrivoDex.Droid.Controls.ListView likesListView = FindViewById<PrivoDex.Droid.Controls.ListView>(Resource.Id.LikeResponsesListView);
            // Each list gets its own cell layout for User items, so likes and unlikes can look
            // different.
            likesListView.RegisterViewCellTemplate(Resource.Layout.AvailabilityResponseLikeViewCell, typeof(User));
            
            PrivoDex.Droid.Controls.ListView unlikesListView = FindViewById<PrivoDex.Droid.Controls.ListView>(Resource.Id.UnlikeResponsesListView);
            unlikesListView.RegisterViewCellTemplate(Resource.Layout.AvailabilityResponseUnlikeViewCell, typeof(User));

            BusyButton likeButton = FindViewById<BusyButton>(Resource.Id.LikeButton);
            // WeakSubscribe takes the event by name and returns an IDisposable that ends the
            // subscription; this field is the only handle for detaching it.
            _likeButtonSubscription = likeButton.WeakSubscribe(nameof(likeButton.Click), LikeButtonClick_Handler);

            BusyButton unlikeButton = FindViewById<BusyButton>(Resource.Id.UnlikeButton);
            _unlikeButtonSubscription = unlikeButton.WeakSubscribe(nameof(unlikeButton.Click), UnlikeButtonClick_Handler);

            AndroidX.AppCompat.Widget.AppCompatTextView noresponselabel = this.FindViewById<AndroidX.AppCompat.Widget.AppCompatTextView>(Resource.Id.noResponseLabel);
            noresponselabel.TextSize = 18;
            // Passes the label's existing typeface style to the custom typeface extension.
            noresponselabel.SetCustomTypeFace(noresponselabel.Typeface.Style);
            
            // The likes list is the tab shown first.
            ShowLikesListView();
        }

        private void UnlikeButtonClick_Handler(object sender, EventArgs e) {
            ShowUnlikesListView();
        }

        private void LikeButtonClick_Handler(object sender, EventArgs e) {
            ShowLikesListView();
        }

        private void ShowLikesListView() {
            // The selected tab gets the darker grey #dddddd and the other gets #eeeeee;
            // ShowUnlikesListView swaps the two.
            FindViewById<BusyButton>(Resource.Id.LikeButton).SetBackgroundColor(Xamarin.Essentials.ColorConverters.FromHex("#dddddd").ToPlatformColor());
            FindViewById<BusyButton>(Resource.Id.UnlikeButton).SetBackgroundColor(Xamarin.Essentials.ColorConverters.FromHex("#eeeeee").ToPlatformColor());

            PrivoDex.Droid.Controls.ListView likesListView = FindViewById<PrivoDex.Droid.Controls.ListView>(Resource.Id.LikeResponsesListView);
            likesListView.Visibility = ViewStates.Visible;

            // Fades the list in from alpha 0 to 1 over 300 milliseconds each time the tab is
            // chosen, even if the list was already visible.
            var animator = ObjectAnimator.OfFloat(likesListView, "alpha", 0f, 1f);
            animator.SetDuration(300);
            animator.Start();

            // Invisible rather than Gone hides the other list but keeps its layout space.
            FindViewById<PrivoDex.Droid.Controls.ListView>(Resource.Id.UnlikeResponsesListView).Visibility = ViewStates.Invisible;
            // The empty label follows the list now shown: with no like users it appears, and with
            // three it is hidden.
            ToggleNoResponseLabel(!ViewModel.LikeUsers.Any());
        }

        private void ShowUnlikesListView() {
            FindViewById<BusyButton>(Resource.Id.LikeButton).SetBackgroundColor(Xamarin.Essentials.ColorConverters.FromHex("#eeeeee").ToPlatformColor());
            FindViewById<BusyButton>(Resource.Id.UnlikeButton).SetBackgroundColor(Xamarin.Essentials.ColorConverters.FromHex("#dddddd").ToPlatformColor());

            PrivoDex.Droid.Controls.ListView unlikesListView = FindViewById<PrivoDex.Droid.Controls.ListView>(Resource.Id.UnlikeResponsesListView);
            unlikesListView.Visibility = ViewStates.Visible;
            
            var animator = ObjectAnimator.OfFloat(unlikesListView, "alpha", 0f, 1f);
            animator.SetDuration(300);
            animator.Start();

            FindViewById<PrivoDex.Droid.Controls.ListView>(Resource.Id.LikeResponsesListView).Visibility = ViewStates.Invisible;
            // The same rule applies to unlike users; the label is only recomputed on a tab switch,
            // not when a collection changes.
            ToggleNoResponseLabel(!ViewModel.UnlikeUsers.Any());
        }

        private void ToggleNoResponseLabel(bool doShow) {
            FindViewById<AndroidX.AppCompat.Widget.AppCompatTextView>(Resource.Id.noResponseLabel).Visibility = doShow ? ViewStates.Visible : ViewStates.Invisible;
        }

        private void SetBindings() {
            BusyButton likeButton = FindViewById<BusyButton>(Resource.Id.LikeButton);
            BusyButton unlikeButton = FindViewById<BusyButton>(Resource.Id.UnlikeButton);

            // Binds each tab button's text to its list count, so a list of five users shows 5 on
            // its button.
            MvxFluentBindingDescriptionSet<IMvxFragmentView<AvailabilityResponseViewModel>, AvailabilityResponseViewModel> bindingSet = CreateBindingSet();
            bindingSet.Bind(likeButton).For(b => b.Text).To(vm => vm.LikeUsers.Count);
            bindingSet.Bind(unlikeButton).For(b => b.Text).To(vm => vm.UnlikeUsers.Count);
            // The save button runs CopyNamesToClipboardCommand and takes its title from
            // CopyButtonTitle, in place of the SaveButtonTitle set in SetupView.
            bindingSet.Bind(_saveButton).For(button => button.Command).To(vm => vm.CopyNamesToClipboardCommand);
            bindingSet.Bind(_saveButton).For(button => button.Title).To(vm => vm.CopyButtonTitle);
            bindingSet.Apply();
        }
    }
}
