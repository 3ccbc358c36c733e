/*
 * Styles a group list's header title once its layout has been inflated, giving it the small font
 * size, the theme's default text colour and a bold face. The constructors chain down to the
 * three-argument one, filling in null attributes and a zero default style.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Util;
using Android.Util;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.Utilities;
using PrivoDex.Controls.Droid.Extensions;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Views.Renderers
{
    [Register("privodex.droid.views.renderers.GroupListHeaderView")]
    public class GroupListHeaderView : LinearLayout
    {
        public GroupListHeaderView(Context context) : this(context, null)
        {
        }

        public GroupListHeaderView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public GroupListHeaderView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected GroupListHeaderView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();
            var titleView = this.FindViewById<TextView>(Resource.Id.Title);
            titleView.TextSize = (int)AppFontSizes.S;
            titleView.SetCustomTypeFace(TypefaceStyle.Normal);
            titleView.SetTextColor(AppConfigManager.Current.RemoteConfig.Colors.DefaultTextColor.ToPlatformColor());
            // Builds the bold style from whatever typeface the custom-typeface call just set, so
            // this step must come after it.
            titleView.SetTypeface(titleView.Typeface, Android.Graphics.TypefaceStyle.Bold);
        }
    }
}
