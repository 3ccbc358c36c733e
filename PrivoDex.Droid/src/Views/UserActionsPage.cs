/*
 * Modal page of actions on the selected user, currently a block button. Its title follows the
 * selected user's name through a binding that is applied after the button is styled.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ViewModels;
using MvvmCross.Binding.BindingContext;

namespace PrivoDex.Droid.Views
{
    [Register(nameof(UserActionsPage))]
    [ModalFragmentPresentation("closebutton", null)]
    public class UserActionsPage : ContentFragment<UserActionsViewModel>
    {
        public UserActionsPage() : base(Resource.Layout.UserActionsPage)
        {
        }

        protected UserActionsPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();
        }

        private void SetupView()
        {
            var blockUserButton = FindViewById<Button>(Resource.Id.BlockUserButton);
            blockUserButton.TextSize = (float)AppFontSizes.S;
            blockUserButton.Text = LocalizationResources.BlockUserButtonTitle;
        }

        private void SetBindings()
        {
            var set = this.CreateBindingSet<UserActionsPage, UserActionsViewModel>();

            // The binding follows the nested path SelectedUser.Name. The title therefore updates
            // when either the selected user or its name changes, provided the view model raises
            // change notifications.
            set.Bind(this).For(page => page.Title)
               .To(vm => vm.SelectedUser.Name);

            set.Apply();
        }
    }
}
