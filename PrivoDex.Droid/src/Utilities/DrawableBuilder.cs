/*
 * Fluent builder for a view background: a GradientDrawable shape with fill, border and corner
 * radius, plus padding. Start creates it, each setter stores a value and returns the same builder,
 * and GetDrawable combines the values into a LayerDrawable. Dp setters convert to pixels at call
 * time through the stored context, while Px setters store the value as given, and whichever setter
 * runs last for a value wins. Colours start transparent and sizes start at zero, so unset parts
 * draw nothing.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using PrivoDex.Controls.Droid.Extensions;
using Xamarin.Essentials;
using Java.Lang;

namespace PrivoDex.Droid.Utilities
{
    public class DrawableBuilder : Java.Lang.Object
    {
        /// <summary>
        /// Used only by the Dp setters to convert units; cleared on dispose.
        /// </summary>
        private Context _context;

        private Color _backgroundColor;

        private Color _borderColor;

        private ShapeType _shapeType;

        /// <summary>
        /// Always in pixels, whether set through the Px or the Dp setter.
        /// </summary>
        private float _cornerRadius;

        /// <summary>
        /// In pixels and truncated to int when the stroke is drawn, so 2.6 becomes 2.
        /// </summary>
        private float _borderWidth;

        /// <summary>
        /// The padding fields are pixels and are truncated to int in GetDrawable.
        /// </summary>
        private float _paddingTop;

        private float _paddingBottom;

        private float _paddingLeft;

        private float _paddingRight;

        private bool _disposed;


        #region Public Methods

        /// <summary>
        /// Entry point; the shape type stays fixed for the builder's lifetime.
        /// </summary>
        public static DrawableBuilder Start(Context context, ShapeType shapeType)
        {
            return new DrawableBuilder(context, shapeType);
        }

        public DrawableBuilder SetBackgroundColor(Color color)
        {
            _backgroundColor = color;
            return this;
        }

        /// <summary>
        /// Converts a System.Drawing colour with ToPlatformColor.
        /// </summary>
        public DrawableBuilder SetBackgroundColor(System.Drawing.Color color)
        {
            _backgroundColor = color.ToPlatformColor();
            return this;
        }

        public DrawableBuilder SetBorderColor(Color color)
        {
            _borderColor = color;
            return this;
        }

        public DrawableBuilder SetBorderColor(System.Drawing.Color color)
        {
            _borderColor = color.ToPlatformColor();
            return this;
        }

        public DrawableBuilder SetCornerRadiusPx(float radius)
        {
            _cornerRadius = radius;
            return this;
        }

        public DrawableBuilder SetCornerRadiusDp(float radius)
        {
            // Converted at this call, so the result depends on the context's display density at
            // that moment.
            _cornerRadius = _context.ConvertDpToPx(radius);
            return this;
        }

        public DrawableBuilder SetBorderWidthPx(float width)
        {
            _borderWidth = width;
            return this;
        }

        public DrawableBuilder SetBorderWidthDp(float width)
        {
            _borderWidth = _context.ConvertDpToPx(width);
            return this;
        }

        /// <summary>
        /// Sets all four sides, overwriting any earlier side or axis values.
        /// </summary>
        public DrawableBuilder SetPaddingPx(float padding)
        {
            _paddingTop = padding;
            _paddingBottom = padding;
            _paddingLeft = padding;
            _paddingRight = padding;

            return this;
        }

        public DrawableBuilder SetPaddingDp(float padding)
        {
            padding = _context.ConvertDpToPx(padding);

            _paddingTop = padding;
            _paddingBottom = padding;
            _paddingLeft = padding;
            _paddingRight = padding;

            return this;
        }

        public DrawableBuilder SetPaddingPx(float left, float top, float right, float bottom)
        {
            _paddingTop = top;
            _paddingBottom = bottom;
            _paddingLeft = left;
            _paddingRight = right;

            return this;
        }

        public DrawableBuilder SetPaddingDp(float left, float top, float right, float bottom)
        {
            _paddingTop = _context.ConvertDpToPx(top);
            _paddingBottom = _context.ConvertDpToPx(bottom);
            _paddingLeft = _context.ConvertDpToPx(left);
            _paddingRight = _context.ConvertDpToPx(right);

            return this;
        }

        /// <summary>
        /// Changes only left and right; top and bottom keep their earlier values.
        /// </summary>
        public DrawableBuilder SetPaddingHorizontalPx(float padding)
        {
            _paddingLeft = padding;
            _paddingRight = padding;

            return this;
        }

        public DrawableBuilder SetPaddingHorizontalDp(float padding)
        {
            padding = _context.ConvertDpToPx(padding);

            _paddingLeft = padding;
            _paddingRight = padding;

            return this;
        }

        public DrawableBuilder SetPaddingVerticalPx(float padding)
        {
            _paddingTop = padding;
            _paddingBottom = padding;

            return this;
        }

        public DrawableBuilder SetPaddingVerticalDp(float padding)
        {
            padding = _context.ConvertDpToPx(padding);

            _paddingTop = padding;
            _paddingBottom = padding;

            return this;
        }

        /// <summary>
        /// Can be called more than once; each call builds new drawables from the current values.
        /// </summary>
        public Drawable GetDrawable()
        {
            // Создаем обычную рамку с закругленными углами и фоном
            var backgroundDrawable = new GradientDrawable();
            backgroundDrawable.SetShape(_shapeType);
            backgroundDrawable.SetColor((int)_backgroundColor);
            // A zero width draws no border.
            backgroundDrawable.SetStroke((int)_borderWidth, _borderColor);
            backgroundDrawable.SetCornerRadius(_cornerRadius);

            // Создаем кастомный Drawable, который учитывает отступы
            var paddingDrawable = new ShapeDrawable();
            paddingDrawable.Paint.Color = Color.Transparent; // Прозрачный Drawable, так как нам нужно только рассчитать отступы
            paddingDrawable.SetPadding((int)_paddingLeft, (int)_paddingTop, (int)_paddingRight, (int)_paddingBottom);

            // The background layer comes first, so it is drawn below. The padding layer gives the
            // LayerDrawable its padding, which a view reads when this is its background.
            var layerDrawable = new LayerDrawable(new Drawable[] { backgroundDrawable, paddingDrawable });
            return layerDrawable;
        }
        #endregion


        #region Base Methods

        /// <summary>
        /// Protected, so instances are obtained through Start.
        /// </summary>
        protected DrawableBuilder(Context context, ShapeType shapeType) : base()
        {
            _context = context;
            _shapeType = shapeType;

            _backgroundColor = Color.Transparent;
            _borderColor = Color.Transparent;
        }


        /// <summary>
        /// Constructor the Xamarin runtime uses to wrap an existing Java object.
        /// </summary>
        protected DrawableBuilder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }


        /// <summary>
        /// Runs only once; later calls return early. On explicit disposal the context reference is
        /// dropped, after which the Dp setters can no longer convert.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;

            if (disposing)
            {
                _context = null;
            }

            base.Dispose(disposing);
        }


        #endregion
    }
}
