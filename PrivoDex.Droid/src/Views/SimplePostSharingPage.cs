/*
 * A sharing options step pushed onto the back stack inside SimplePostPage. SetupView adds a post
 * button to the toolbar and sets the three service logos by image path. SetBindings then shows the
 * selected channel's name and connects the post button to the view model's post command. SetupView
 * must run first because the binding set targets _headerButton, which SetupView creates.
 */
using Android.Graphics.Drawables;
using Android.Widget;
using FFImageLoading.Cross;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Controls.Droid.Models.Delegates;
using PrivoDex.Controls.Droid.Models.ValueObjects;
using PrivoDex.Core.Converters;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters.Attributes;
using System;
using Android.Views;
using Android.Runtime;

namespace PrivoDex.Droid.Views {
    [MvxFragmentPresentation(FragmentHostViewType = typeof(SimplePostPage), AddToBackStack = true)]
    [Register("SimplePostSharingPage")]
    public class SimplePostSharingPage : ContentFragment<PostShareOptionsViewModel> {
        private NavigationToolbarItem _headerButton;

        public SimplePostSharingPage() : base(Resource.Layout.SimplePostSharingPage) {
        }

        /// <summary>
        /// Constructor the Xamarin runtime uses when it wraps an existing Java instance.
        /// </summary>
        protected SimplePostSharingPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        private void SetupView() {
            // Uses the same post icon that SimplePostPage shows when Facebook sharing is off.
            _headerButton = new NavigationToolbarItem() {
                IconResource = "postbuttonicon24.png",
            };

            NavigationToolbarItems.Add(_headerButton);

            // The logos are assigned once as fixed image paths, not through bindings.
            FindViewById<MvxCachedImageView>(Resource.Id.LanviVelLogoImageView).ImagePath = "lanvivelbuttonlogo.png";
            FindViewById<MvxCachedImageView>(Resource.Id.FacebookLogoImageView).ImagePath = "facebookbuttonlogo.png";
            FindViewById<MvxCachedImageView>(Resource.Id.InstagramLogoImageView).ImagePath = "instagrambuttonlogo.png";
        }

        private void SetBindings() {
            // Looks up the page's controls by id; of these, only the channel name text view is
            // bound below.
            TextView channelNameTextView = FindViewById<TextView>(Resource.Id.ChannelNameTextView);
            Button unlinkButton = FindViewById<Button>(Resource.Id.UnlinkButton);
            Button helpButton = FindViewById<Button>(Resource.Id.HelpButton);
            Button enableFacebookSharingSwitch = FindViewById<Button>(Resource.Id.EnableFacebookSharingSwitch);
            Button enableInstagramSharingSwitch = FindViewById<Button>(Resource.Id.EnableInstagramSharingSwitch);
            MvxCachedImageView instagramLogoImageView = FindViewById<MvxCachedImageView>(Resource.Id.InstagramLogoImageView);
            MvxCachedImageView facebookLogoImageView = FindViewById<MvxCachedImageView>(Resource.Id.FacebookLogoImageView);
            TextView instagramLinkTextView = FindViewById<TextView>(Resource.Id.InstagramLinkTextView);
            TextView facebookLinkTextView = FindViewById<TextView>(Resource.Id.FacebookLinkTextView);
            AndroidX.AppCompat.Widget.AppCompatImageButton postButton = FindViewById<AndroidX.AppCompat.Widget.AppCompatImageButton>(Resource.Id.PostButton);
            
            MvxFluentBindingDescriptionSet<IMvxFragmentView<PostShareOptionsViewModel>, PostShareOptionsViewModel> bindingset = CreateBindingSet();
            
            // With no For clause, SelectedChannel.Name goes to the text view's default binding
            // target.
            bindingset.Bind(channelNameTextView).To(vm => vm.SelectedChannel.Name);
            // Tapping the toolbar post button runs DoPostCommand.
            bindingset.Bind(_headerButton).For(button => button.Command).To(vm => vm.DoPostCommand);

            bindingset.Apply();
        }
    }
}
