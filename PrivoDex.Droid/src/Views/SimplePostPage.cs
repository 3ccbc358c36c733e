/*
 * A modal post editor page built on the shared content editor base. After the base view is
 * created, SetupView sets the toolbar image from a remote asset and adds one header button.
 * SetBindings then wires that button to the view model's post command. The Facebook sharing flag
 * only changes the icon: a next icon when sharing is enabled, a post icon when it is not.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FFImageLoading.Cross;
using FFImageLoading.Views;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Controls.Droid.Models.Delegates;
using PrivoDex.Controls.Droid.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Helper;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Events;
using PrivoDex.Droid.ListItemBindings;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Plugin.Color.Platforms.Android;
using MvvmCross.Presenters.Attributes;
using MvvmCross.WeakSubscription;
using System;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views {
    [ModalFragmentPresentation("closebutton", null, false, null, null, null, null, null, false)]
    [Register("SimplePostPage")]
    public class SimplePostPage : ContentEditorPageBase<SimplePostViewModel> {
        private NavigationToolbarItem _headerButton;

        public SimplePostPage() {
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        /// <summary>
        /// Constructor the Xamarin runtime uses to wrap an existing Java instance of this fragment.
        /// </summary>
        protected SimplePostPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {
        }

        private void SetupView() {
            // The image URL comes from remote config for the named asset, not from packaged
            // resources.
            SetNavigationToolbarIcon(AppConfigManager.RemoteConfig.GetRemoteAssetUrl("homeheaderimage.png"));

            // The flag is read once at setup, so changing it later does not swap the icon.
            if (ViewModel.FacebookSharingEnabled) {
                _headerButton = new NavigationToolbarItem() {
                    IconResource = "nextbuttonicon24.png",
                };
            } else {
                _headerButton = new NavigationToolbarItem() {
                    IconResource = "postbuttonicon24.png",
                };
            }

            NavigationToolbarItems.Add(_headerButton);
        }

        private void SetBindings() {
            MvxFluentBindingDescriptionSet<IMvxFragmentView<SimplePostViewModel>, SimplePostViewModel> bindingset = CreateBindingSet();

            // Both icon variants run the same PostContentCommand.
            bindingset.Bind(_headerButton).For(button => button.Command).To(vm => vm.PostContentCommand);

            bindingset.Apply();
        }
    }
}
