/*
 * Makes the list fragment typed by its view model and gives it a binding set for that type.
 */
using System;
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

namespace PrivoDex.Droid.Controls
{
    public abstract class ListViewFragment<TViewModel> : ListViewFragment, IMvxFragmentView<TViewModel>
        where TViewModel : class, IMvxViewModel
    {
        public ListViewFragment()
        {
        }

        protected ListViewFragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public new TViewModel ViewModel
        {
            get
            {
                // Returns null when there is no view model. A view model of another type makes the
                // cast throw.
                if (base.ViewModel is { } viewModel)
                {
                    return (TViewModel) viewModel;
                }

                return null;
            }
            set => base.ViewModel = value;
        }

        public MvxFluentBindingDescriptionSet<IMvxFragmentView<TViewModel>, TViewModel> CreateBindingSet()
        {
            // Calls the generic extension with this fragment's view and view-model types, so
            // callers need not repeat them.
            return this.CreateBindingSet<IMvxFragmentView<TViewModel>, TViewModel>();
        }
    }
}
