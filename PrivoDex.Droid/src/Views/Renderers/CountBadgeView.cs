/*
 * Displays a number over a caption inside an inflated LinearLayout, with both text views given the
 * app's small font size, custom typeface and remote theme colours once inflation finishes. The
 * Count, Title and TextColor properties are bound through MvvmCross and write straight into the
 * two child views, skipping writes that would not change anything. Before OnFinishInflate and
 * after Dispose the child fields are null, so the setters do nothing then. A bound TextColor
 * replaces the two different theme colours with one colour on both views.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using FFImageLoading.Views;
using FFImageLoading.Work;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Controls.Droid.Extensions;
using MvvmCross.Binding.Attributes;
using System;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{
    [Register("privodex.droid.views.renderers.CountBadgeView")]
    public class CountBadgeView : LinearLayout
    {
        /// <summary>
        /// The theme is read from the current remote config on every access rather than cached.
        /// </summary>
        private IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

        TextView _count;
        TextView _title;
        Color _textColor;

        bool _disposed;

        public CountBadgeView(Context context) : this (context, null)
        {
        }

        public CountBadgeView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public CountBadgeView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        [MvxSetToNullAfterBinding]
        public Color TextColor
        {
            get => _textColor;

            set
            {
                // Skips repainting when the bound colour is unchanged, for example when the same
                // colour is pushed again on rebind.
                if (_textColor == value) return;

                _textColor = value;

                UpdateTextColor();
            }
        }

        [MvxSetToNullAfterBinding]
        public int Count
        {
            get => int.Parse(_count?.Text);

            set
            {
                // Compares the text form, so setting 7 while the view shows "7" returns early
                // without touching the view.
                if (_count == null || _count.Text == value.ToString())
                {
                    return;
                }

                _count.Text = value.ToString();
            }
        }

        [MvxSetToNullAfterBinding]
        public string Title
        {
            get => _title?.Text;

            set
            {
                // A null value is also written, which clears the caption, unless the caption is
                // already null.
                if (_title == null || _title.Text == value)
                {
                    return;
                }

                _title.Text = value;
            }
        }

        protected CountBadgeView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();

            // Requires the inflated layout to contain views with the Count and Title ids.
            _count = FindViewById<TextView>(Resource.Id.Count);
            _count.TextSize = (float)AppFontSizes.S;
            _count.SetCustomTypeFace();
            _count.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            // Starting at "0" keeps the Count getter's parse working before any value is bound.
            _count.Text = "0";

            _title = FindViewById<TextView>(Resource.Id.Title);
            _title.TextSize = (float)AppFontSizes.S;
            _title.SetCustomTypeFace();
            _title.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            _title.Text = null;
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls return early, so the child views are released
            // only once.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                _count?.Dispose();
                // Nulling the fields makes the property setters and UpdateTextColor skip these
                // views from now on.
                _count = null;

                _title?.Dispose();
                _title = null;
            }

            base.Dispose(disposing);
        }

        void UpdateTextColor()
        {
            if (_title != null)
            {
                _title.SetTextColor(TextColor);
            }

            if (_count != null)
            {
                _count.SetTextColor(TextColor);
            }
        }
    }
}
