using System;
using Android.Views;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ViewModels;

namespace PrivoDex.Droid.Views
{
    /// <summary>
    /// Sheet listing the accounts to switch to, with a search box; the list and its refresh are
    /// bound in the layout, and picking an account runs the view model's select command.
    /// </summary>
    [Android.Runtime.Register("UniAppAccountSelectorPage")]
    [PageSheetFragmentPresentation(Behaviour = PageSheetBehaviour.Dismissible, AddToBackStack = false)]
    public class UniAppAccountSelectorPage : PageSheetContentFragment<UniAppAccountSelectorViewModel>
    {
        public UniAppAccountSelectorPage() : base(Resource.Layout.UniAppAccountSelectorPage)
        {
        }

        protected UniAppAccountSelectorPage(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            FindViewById<Controls.ListView>(Resource.Id.ListView).RegisterViewCellTemplate(Resource.Layout.AccountViewCell, typeof(IAccount));
            NavigationToolbarHidden = true;
            BackButtonVisibility = ViewStates.Gone;

            var set = CreateBindingSet();
            set.Bind(this).For(page => page.DismissCommand).To(vm => vm.CloseViewCommand);
            set.Apply();
        }
    }
}
