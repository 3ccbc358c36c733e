/*
 * Fragment that only shows the splash layout.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;

namespace PrivoDex.Droid.Views
{
    public class SplashScreenPage : Fragment
    {        
        public SplashScreenPage()
        {
        }

        protected SplashScreenPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Inflated without attaching to the container, because the fragment manager adds the
            // returned view itself. The base result is not used.
            return inflater.Inflate(Resource.Layout.SplashScreenPage, null);
        }
    }
}
