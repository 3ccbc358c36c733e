/*
 * Shows the advanced post editor modally with a close button. The block editing comes from
 * ContentEditorPageBase; this page adds a toolbar next button bound to the view model's
 * PostContentCommand. SetupView creates that button and SetBindings binds it, so both run in that
 * order after the base view setup.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Controls.Droid.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ViewModels;

namespace PrivoDex.Droid.Views
{
    [Register("AdvancedPostPage")]
    [ModalFragmentPresentation("closebutton")]
    public class AdvancedPostPage : PrivoDex.Droid.Views.ContentEditorPageBase<AdvancedPostViewModel>
    {
        /// <summary>
        /// Created in SetupView. It stays null until then, so it can only be bound afterwards.
        /// </summary>
        private NavigationToolbarItem _nextButton;

        public AdvancedPostPage()
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        // Needed for Xamarin
        protected AdvancedPostPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// If the view model has no title, the toolbar shows the remote header image instead.
        /// Otherwise it shows the title.
        /// </summary>
        private void SetupView()
        {
            if (string.IsNullOrEmpty(ViewModel.Title))
            {
                SetNavigationToolbarIcon(AppConfigManager.RemoteConfig.GetRemoteAssetUrl("homeheaderimage.png"));
            }
            else
            {
                Title = ViewModel.Title;
            }

            _nextButton = new NavigationToolbarItem
            {
                IconResource = "nextbuttonicon24.png"
            };
            NavigationToolbarItems.Add(_nextButton);
        }

        private void SetBindings()
        {
            // This runs after SetupView, so _nextButton already exists when the binding targets
            // it. Run earlier, it would bind to null.
            var set = this.CreateBindingSet();
            set.Bind(_nextButton).For(button => button.Command).To(vm => vm.PostContentCommand);
            set.Apply();
        }
    }
}
