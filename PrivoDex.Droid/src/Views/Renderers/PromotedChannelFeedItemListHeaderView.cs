/*
 * Makes the list inside this header start drawing from its end by turning on reverse layout in the
 * inner recycler view's layout manager once inflation finishes. The first item then appears at the
 * bottom and later items stack upward.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using System;

namespace PrivoDex.Droid.Views.Renderers
{
    [Register("privodex.droid.views.renderers.PromotedChannelFeedItemListHeaderView")]
    public class PromotedChannelFeedItemListHeaderView: LinearLayout
    {
        public PromotedChannelFeedItemListHeaderView(Context context) : base(context)
        {
        }

        public PromotedChannelFeedItemListHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PromotedChannelFeedItemListHeaderView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected PromotedChannelFeedItemListHeaderView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            // The inner list must exist by now and already have a LinearLayoutManager, because the
            // cast with as gives null for any other kind of manager.
            base.OnFinishInflate();
            (FindViewById<MvxRecyclerView>(Resource.Id.RecyclerView).GetLayoutManager() as LinearLayoutManager).ReverseLayout = true;
        }
    }
}
