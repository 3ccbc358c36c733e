// Stand-in for android.graphics.drawable(.shapes): drawables keep their colours, shapes, bounds,
// padding, tint and state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    public enum ShapeType { Rectangle = 0, Oval = 1, Line = 2, Ring = 3 }

    [Register("android/graphics/drawable/Drawable")]
    public class Drawable : Java.Lang.Object
    {
        readonly Rect _padding = new Rect();

        public Drawable() { }

        /// <summary>The drawable resource this was loaded from, 0 for drawables built in code.</summary>
        public int ResourceId { get; set; }

        public Rect Bounds { get; private set; } = new Rect();
        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);
        public virtual int IntrinsicWidth { get; protected set; } = -1;
        public virtual int IntrinsicHeight { get; protected set; } = -1;
        public virtual int Alpha { get; set; } = 255;

        public ColorFilter ColorFilter { get; private set; }
        public virtual void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;

        public virtual Drawable Mutate() => this;

        public virtual bool GetPadding(Rect padding)
        {
            padding.Set(_padding.Left, _padding.Top, _padding.Right, _padding.Bottom);
            return !_padding.IsEmpty || _padding.Left != 0 || _padding.Top != 0;
        }
        protected void SetPaddingInternal(int left, int top, int right, int bottom) => _padding.Set(left, top, right, bottom);

        public virtual void Draw(Canvas canvas) { }
    }

    [Register("android/graphics/drawable/ColorDrawable")]
    public class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    [Register("android/graphics/drawable/GradientDrawable")]
    public class GradientDrawable : Drawable
    {
        public GradientDrawable() { }

        public ColorStateList Color { get; private set; }
        public ShapeType Shape { get; private set; }
        public float CornerRadius { get; private set; }
        public float[] CornerRadii { get; private set; }
        public int StrokeWidth { get; private set; }
        public ColorStateList StrokeColor { get; private set; }

        public void SetColor(int argb) => Color = ColorStateList.ValueOf(new Color(argb));
        public void SetShape(ShapeType shape) => Shape = shape;
        public void SetCornerRadius(float radius) { CornerRadius = radius; CornerRadii = null; }
        public void SetStroke(int width, Color color) { StrokeWidth = width; StrokeColor = ColorStateList.ValueOf(color); }
    }

    [Register("android/graphics/drawable/ShapeDrawable")]
    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable() { }
        public ShapeDrawable(Shapes.Shape shape) { Shape = shape; }
        public Shapes.Shape Shape { get; set; }
        public Paint Paint { get; } = new Paint();
        public void SetPadding(int left, int top, int right, int bottom) => SetPaddingInternal(left, top, right, bottom);
        public void SetPadding(Rect padding) => SetPaddingInternal(padding.Left, padding.Top, padding.Right, padding.Bottom);
        public void SetIntrinsicWidth(int width) => IntrinsicWidth = width;
        public void SetIntrinsicHeight(int height) => IntrinsicHeight = height;
    }

    [Register("android/graphics/drawable/LayerDrawable")]
    public class LayerDrawable : Drawable
    {
        readonly List<Drawable> _layers;
        public LayerDrawable(Drawable[] layers) { _layers = (layers ?? Array.Empty<Drawable>()).ToList(); }
        public override bool GetPadding(Rect padding)
        {
            int l = 0, t = 0, r = 0, b = 0;
            var p = new Rect();
            foreach (var layer in _layers)
            {
                layer.GetPadding(p);
                l += p.Left; t += p.Top; r += p.Right; b += p.Bottom;
            }
            padding.Set(l, t, r, b);
            return l != 0 || t != 0 || r != 0 || b != 0;
        }
    }

    [Register("android/graphics/drawable/StateListDrawable")]
    public class StateListDrawable : Drawable
    {
        readonly List<(int[] States, Drawable Drawable)> _states = new List<(int[], Drawable)>();
        public void AddState(int[] stateSet, Drawable drawable) => _states.Add((stateSet ?? Array.Empty<int>(), drawable));
    }

    [Register("android/graphics/drawable/BitmapDrawable")]
    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable() { }
        public BitmapDrawable(Bitmap bitmap) { SetBitmap(bitmap); }
        public Bitmap Bitmap { get; private set; }
        void SetBitmap(Bitmap bitmap)
        {
            Bitmap = bitmap;
            IntrinsicWidth = bitmap?.Width ?? -1;
            IntrinsicHeight = bitmap?.Height ?? -1;
        }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    [Register("android/graphics/drawable/shapes/Shape")]
    public abstract class Shape : Java.Lang.Object
    {
    }

    [Register("android/graphics/drawable/shapes/RectShape")]
    public class RectShape : Shape { }

    [Register("android/graphics/drawable/shapes/RoundRectShape")]
    public class RoundRectShape : RectShape
    {
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii) { OuterRadii = outerRadii; Inset = inset; InnerRadii = innerRadii; }
        public float[] OuterRadii { get; }
        public RectF Inset { get; }
        public float[] InnerRadii { get; }
    }
}
