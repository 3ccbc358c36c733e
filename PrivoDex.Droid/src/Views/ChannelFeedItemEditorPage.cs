/*
 * Shows the channel feed item editor modally with a close button, reusing the block editor from
 * ContentEditorPageBase. It adds a Save toolbar item and binds it to PostContentCommand. Unlike
 * the advanced post page, the page title follows the view model's Title through a binding instead
 * of being set once.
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
    [Register("ChannelFeedItemEditorPage")]
    [ModalFragmentPresentation("closebutton")]
    public class ChannelFeedItemEditorPage : PrivoDex.Droid.Views.ContentEditorPageBase<ChannelFeedItemEditorViewModel>
    {
        private NavigationToolbarItem _saveButton;

        public ChannelFeedItemEditorPage()
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        // Needed for Xamarin
        protected ChannelFeedItemEditorPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void SetupView()
        {
            // The save item shows a localized text label, not an icon.
            _saveButton = new NavigationToolbarItem
            {
                Title = LocalizationResources.SaveButtonTitle
            };
            NavigationToolbarItems.Add(_saveButton);
        }

        private void SetBindings()
        {
            // SetupView must run first, because it creates the save button this binding targets.
            var set = this.CreateBindingSet();
            set.Bind(this).For(f => f.Title).To(vm => vm.Title);
            set.Bind(_saveButton).For(button => button.Command).To(vm => vm.PostContentCommand);
            set.Apply();
        }
    }
}
