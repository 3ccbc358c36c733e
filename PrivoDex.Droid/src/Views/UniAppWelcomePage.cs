/*
 * A full-screen white welcome page that presents itself as the root fragment in the FrameLayout
 * container and clears the earlier stack. The view model supplies the brand colour as a hex string
 * and the button text. SetupView applies that colour as a tint on the logo and as the button
 * background, with white button text. The status bar turns white once the view exists.
 */
using Android.Graphics.Drawables;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Helper;
using PrivoDex.Core.ViewModels;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using PrivoDex.Controls.Droid.Framework.Attributes;
using Android.Runtime;
using Android.OS;
using Android.Views;
using Android.Widget;
using Drawing = System.Drawing;

namespace PrivoDex.Droid.Views {
    [Register("UniAppWelcomePage")]
    public class UniAppWelcomePage : MvxFragment<UniAppWelcomeViewModel>, IMvxOverridePresentationAttribute {
        public UniAppWelcomePage() {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            // The base result is discarded; BindingInflate inflates the layout so MvvmCross
            // bindings declared in it attach to this fragment's binding context.
            base.OnCreateView(inflater, container, savedInstanceState);

            View view = this.BindingInflate(Resource.Layout.UniAppWelcomePage, container, false);
            view.Background = new ColorDrawable(Drawing.Color.White.ToPlatformColor());
            return view;
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
            SetBindings();

            Activity.Window.SetStatusBarColor(Drawing.Color.White.ToPlatformColor());
        }

        /// <summary>
        /// Replaces attribute-based presentation with a root fragment in FrameLayout that clears
        /// top and root and is not added to the back stack.
        /// </summary>
        public MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request) {
            return new RootFragmentPresentationAttribute {
                FragmentContentId = Resource.Id.FrameLayout,
                RootPresentationOption = RootPresentationOptions.ClearTopAndRoot,
                AddToBackStack = false
            };
        }

        private void SetupView() {
            Android.Graphics.Drawables.Drawable logo = Context.GetDrawable(Resource.Drawable.lanvivellogowelcomepage);
            // Tints the drawable with the view model colour using a source-atop colour filter.
            logo.SetColorFilterSrcAtop(ColorConverters.FromHex(ViewModel.WelcomeScreenColor).ToPlatformColor(), true);
            View.FindViewById<ImageView>(Resource.Id.LanviVelLogo).SetImageDrawable(logo);

            Android.Widget.Button findYourClubButton = View.FindViewById<Android.Widget.Button>(Resource.Id.FindYourClubButton);
            findYourClubButton.SetTextColor(Drawing.Color.White.ToPlatformColor());
            findYourClubButton.SetBackgroundColor(ColorConverters.FromHex(ViewModel.WelcomeScreenColor).ToPlatformColor());
            findYourClubButton.Text = ViewModel.FindYourClubButtonText;
        }

        private void SetBindings() {
        }
    }
}
