using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using AndroidX.Fragment.App;
using MvvmCross.Platforms.Android.Views.ViewPager;

namespace PrivoDex.Controls.Droid.Extensions
{
    /// <summary>
    /// The app's ViewPager adapter: it keeps one fragment per entry of FragmentsInfo, so a page
    /// keeps its fragment and view model while it stays listed.
    /// </summary>
    public class AppMvxCachingFragmentStatePagerAdapter : MvxCachingFragmentStatePagerAdapter
    {
        public AppMvxCachingFragmentStatePagerAdapter(Context context, FragmentManager fragmentManager, List<MvxViewPagerFragmentInfo> fragmentsInfo)
            : base(context, fragmentManager, fragmentsInfo)
        {
        }

        protected AppMvxCachingFragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
