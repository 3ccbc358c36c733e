/*
 * Styles a button from the app's remote colour config. Once inflated, it centres and upper-cases
 * its text and applies the contrast text colour and custom typeface. It also sets a background
 * that switches between two rounded fills by enabled state. The background is a state list of two
 * ShapeDrawables, and the disabled one uses the accent colour at 40% of its alpha.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Controls;

[Register("privodex.droid.controls.AccentButton")]
public class AccentButton : Button
{
    public AccentButton(Context context)
        : this(context, null)
    {
    }

    public AccentButton(Context context, IAttributeSet attrs)
        : this(context, attrs, 0)
    {
    }

    public AccentButton(Context context, IAttributeSet attrs, int defStyle)
        : base(context, attrs, defStyle)
    {
    }

    protected AccentButton(nint javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    /// <summary>
    /// Android calls this after the view has been inflated from a layout, so all styling is applied
    /// here rather than in the constructors.
    /// </summary>
    protected override void OnFinishInflate()
    {
        base.OnFinishInflate();

        Gravity = GravityFlags.Center;
        SetAllCaps(true);
        SetTextColor(Colors.AppSecondaryContrastColor.ToPlatformColor());
        Background = CreateStateListDrawable();
        this.SetCustomTypeFace(TypefaceStyle.Normal);
    }

    /// <summary>
    /// Read from the current config on each access, so the colours are those in effect when the
    /// button is inflated.
    /// </summary>
    private IAppColorTheme Colors => AppConfigManager.Current.RemoteConfig.Colors;

    private Drawable CreateStateListDrawable()
    {
        // Create the StateListDrawable instance
        var drawable = new StateListDrawable();

        // Define the states and corresponding drawables
        drawable.AddState(new[] { -global::Android.Resource.Attribute.StateEnabled },
            CreateRoundRectShareDrawable(Colors.AppSecondaryColor.MultiplyAlpha(0.4f).ToPlatformColor(), 8));
        // A state list uses the first entry whose states match. This empty set matches every
        // state, so it must stay after the disabled entry or disabled buttons would never get the
        // faded colour; an opaque colour's alpha of 255 fades to about 102.
        drawable.AddState(new int[] { }, CreateRoundRectShareDrawable(Colors.AppSecondaryColor.ToPlatformColor(), 8));


        return drawable;
    }

    private Drawable CreateRoundRectShareDrawable(Color color, float cornerRadius)
    {
        // RoundRectShape takes an x and a y radius for each of the four corners, so these eight
        // values give every corner the same radius in pixels.
        float[] radii = new float[]
        {
            cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius,
            cornerRadius
        };

        var shapeDrawable = new ShapeDrawable();
        // Rect fields are left, top, right and bottom, giving 5dp horizontally and 10dp
        // vertically; a background drawable's padding becomes the button's padding.
        var padding = new Rect((int)Context.ConvertDpToPx(5), (int)Context.ConvertDpToPx(10),
            (int)Context.ConvertDpToPx(5), (int)Context.ConvertDpToPx(10));

        shapeDrawable.Shape = new RoundRectShape(radii, null, null);
        shapeDrawable.Paint.Color = color;
        shapeDrawable.SetPadding(padding);

        return shapeDrawable;
    }
}
