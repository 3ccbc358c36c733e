// Stand-in for MvvmCross.Platforms.Android.Views.ViewPager: MvxViewPagerFragmentInfo (one page:
// title, tag, fragment type and view-model request) and MvxCachingFragmentStatePagerAdapter, which
// creates each page's fragment once, gives it the request's view model and keeps it for the page:
// off screen the fragment is detached (only its view goes), so its view model sees one lifecycle,
// ending in ViewDestroy when the page is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using MvvmCross.ViewModels;
using AndroidViewPager = AndroidX.ViewPager.Widget;

namespace MvvmCross.Platforms.Android.Views.ViewPager
{
    public class MvxViewPagerFragmentInfo
    {
        public MvxViewPagerFragmentInfo(string title, string tag, Type fragmentType, MvxViewModelRequest request)
        {
            Title = title;
            Tag = tag;
            FragmentType = fragmentType;
            Request = request;
        }

        public string Title { get; set; }
        public string Tag { get; }
        public Type FragmentType { get; }
        public MvxViewModelRequest Request { get; }

        /// <summary>The fragment made for this page, once the pager asked for it.</summary>
        public Fragment CachedFragment { get; internal set; }
    }

    public class MvxCachingFragmentStatePagerAdapter : FragmentStatePagerAdapter
    {
        readonly FragmentManager _fragmentManager;

        public MvxCachingFragmentStatePagerAdapter(Context context, FragmentManager fragmentManager, List<MvxViewPagerFragmentInfo> fragmentsInfo)
            : base(fragmentManager)
        {
            _fragmentManager = fragmentManager;
            Context = context;
            FragmentsInfo = fragmentsInfo ?? new List<MvxViewPagerFragmentInfo>();
        }

        protected MvxCachingFragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            FragmentsInfo = new List<MvxViewPagerFragmentInfo>();
        }

        protected Context Context { get; }

        public List<MvxViewPagerFragmentInfo> FragmentsInfo { get; }

        public override int Count => FragmentsInfo.Count;

        public override Fragment GetItem(int position)
        {
            var info = FragmentsInfo[position];
            if (info.CachedFragment != null) return info.CachedFragment;
            var fragment = (Fragment)Activator.CreateInstance(info.FragmentType, true);
            if (fragment is IMvxFragmentView view)
            {
                if (info.Request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                    view.ViewModel = instanceRequest.ViewModelInstance;
                else if (info.Request != null)
                    view.LoadViewModelFrom(info.Request);
            }
            return info.CachedFragment = fragment;
        }

        /// <summary>A listed page's fragment coming back on screen is attached again.</summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            if (!fragment.IsDetached) return base.InstantiateItem(container, position);
            _fragmentManager.BeginTransaction().Attach(fragment).CommitNowAllowingStateLoss();
            return fragment;
        }

        /// <summary>A listed page going off screen keeps its fragment, detached; a dropped page's fragment is removed.</summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (FragmentsInfo.Any(info => info.CachedFragment == @object))
                _fragmentManager.BeginTransaction().Detach((Fragment)@object).CommitNowAllowingStateLoss();
            else
                base.DestroyItem(container, position, @object);
        }

        /// <summary>A page keeps its place while its info is listed; otherwise the pager drops it.</summary>
        public override int GetItemPosition(Java.Lang.Object @object)
        {
            var index = FragmentsInfo.FindIndex(info => info.CachedFragment == @object);
            return index < 0 ? AndroidViewPager.PagerAdapter.PositionNone : index;
        }
    }
}
