/*
 * Draws a button with a transparent fill and a 1dp outline, with both outline and text in the Tint
 * colour. The outline fades to 40% alpha when the button is disabled. Changing Tint or
 * CornerRadius rebuilds the background. The defaults, black and 5, are applied once inflation
 * finishes.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using PrivoDex.Controls.Droid.Extensions;
using Xamarin.Essentials;

namespace PrivoDex.Droid.Controls;

[Register("privodex.droid.controls.OutlinedButton")]
public class OutlinedButton : Button
{
    private Color _tint = Color.Black;
    private int _cornerRadius = 5;

    public OutlinedButton(Context context)
        : this(context, null)
    {
    }

    public OutlinedButton(Context context, IAttributeSet attrs)
        : this(context, attrs, 0)
    {
    }

    public OutlinedButton(Context context, IAttributeSet attrs, int defStyle)
        : base(context, attrs, defStyle)
    {
    }

    protected OutlinedButton(nint javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public Color Tint
    {
        get => _tint;
        set
        {
            // Equal values return early, so setting the current colour does not rebuild the
            // drawables.
            if (_tint == value)
            {
                return;
            }

            _tint = value;

            UpdateTintColor();
        }
    }

    public int CornerRadius
    {
        get => _cornerRadius;
        set
        {
            if (_cornerRadius == value)
            {
                return;
            }

            _cornerRadius = value;

            // Rebuild the background so the new radius is applied to the drawable.
            UpdateBackgroundDrawable();
        }
    }

    /// <summary>
    /// Android calls this after inflating from a layout, and the initial text colour and background
    /// are applied here.
    /// </summary>
    protected override void OnFinishInflate()
    {
        base.OnFinishInflate();

        UpdateTintColor();
    }

    private void UpdateTintColor()
    {
        SetTextColor(Tint);
        UpdateBackgroundDrawable();
    }

    private void UpdateBackgroundDrawable()
    {
        Background = CreateStateListDrawable();
    }

    private Drawable CreateStateListDrawable()
    {
        // Create the StateListDrawable instance
        var drawable = new StateListDrawable();

        // Define the states and corresponding drawables
        drawable.AddState(new[] { -global::Android.Resource.Attribute.StateEnabled },
            CreateRoundRectShareDrawable(Tint.ToSystemColor().MultiplyAlpha(0.4f).ToPlatformColor(), CornerRadius));
        // The empty state set matches everything, so it stays after the disabled entry. The faded
        // colour goes through a System.Drawing colour to apply MultiplyAlpha, turning an opaque
        // tint's alpha of 255 into about 102.
        drawable.AddState(new int[] { }, CreateRoundRectShareDrawable(Tint, CornerRadius));


        return drawable;
    }

    private Drawable CreateRoundRectShareDrawable(Color color, float cornerRadius = 5f)
    {
        var gradient = new GradientDrawable();
        gradient.SetShape(ShapeType.Rectangle);
        // The radius is in pixels, unlike the stroke width, which is converted from 1dp.
        gradient.SetCornerRadius(cornerRadius);
        gradient.SetColor(Color.Transparent);
        gradient.SetStroke((int)Context.ConvertDpToPx(1), color);

        return gradient;
    }
}
