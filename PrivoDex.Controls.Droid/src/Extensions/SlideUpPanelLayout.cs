using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PrivoDex.Controls.Droid.Extensions
{
    /// <summary>
    /// A panel at the bottom of the screen that is shown either in full (its first child) or as a
    /// compact view (its second child), one at a time.
    /// </summary>
    public class SlideUpPanelLayout : FrameLayout
    {
        public SlideUpPanelLayout(Context context) : base(context)
        {
        }

        public SlideUpPanelLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SlideUpPanelLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected SlideUpPanelLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public View CompactView => GetChildAt(1);

        View PanelView => GetChildAt(0);

        /// <summary>
        /// The full panel starts shown and the compact view hidden.
        /// </summary>
        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            PresentPanel(SlideUpPanelPresentation.Collapsed);
        }

        public void PresentPanel(SlideUpPanelPresentation presentation)
        {
            SetVisibility(PanelView, ViewStates.Visible);
            SetVisibility(CompactView, ViewStates.Gone);
        }

        public void PresentCompactPanel()
        {
            SetVisibility(PanelView, ViewStates.Gone);
            SetVisibility(CompactView, ViewStates.Visible);
        }

        static void SetVisibility(View view, ViewStates visibility)
        {
            if (view != null)
            {
                view.Visibility = visibility;
            }
        }
    }
}
