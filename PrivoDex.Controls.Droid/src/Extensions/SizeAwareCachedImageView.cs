using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using FFImageLoading.Cross;
using FFImageLoading.Transformations;

namespace PrivoDex.Controls.Droid.Extensions
{
    /// <summary>
    /// Cached image view that knows its laid-out size: with ApplyCrop the image is cropped to the
    /// view's aspect ratio, and is loaded again whenever that size changes.
    /// </summary>
    public class SizeAwareCachedImageView : MvxCachedImageView
    {
        public SizeAwareCachedImageView(Context context) : base(context)
        {
        }

        public SizeAwareCachedImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SizeAwareCachedImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected SizeAwareCachedImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public bool ApplyCrop { get; set; }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            if (!ApplyCrop || w <= 0 || h <= 0)
            {
                return;
            }

            // The crop ratio is the view's width to height, so the image fills the view without
            // being stretched.
            Transformations.RemoveAll(transformation => transformation is RoundedTransformation);
            Transformations.Add(new RoundedTransformation(0, w, h));

            if (!string.IsNullOrEmpty(ImagePath))
            {
                ReloadImage();
            }
        }
    }
}
