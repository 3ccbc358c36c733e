// Stand-in for the MvvmCross Color plugin on Android: MvxNativeColorValueConverter
// (System.Drawing.Color -> Android.Graphics.Color, MvvmCross.Plugin.Color), ToNativeColor
// (MvvmCross.Plugin.Color.Platforms.Android) and the "TextColor" binding with its BindTextColor()
// name helper (MvvmCross.Plugin.Color.Platforms.Android.Binding).
using System;
using System.Globalization;
using Android.Widget;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android.Binding.Target;
using MvvmCross.Plugin.Color.Platforms.Android;
using AColor = Android.Graphics.Color;
using SColor = System.Drawing.Color;

namespace MvvmCross.Plugin.Color.Platforms.Android
{
    public static class MvxColorExtensions
    {
        public static AColor ToNativeColor(this SColor color) => new AColor(color.R, color.G, color.B, color.A);
    }
}

namespace MvvmCross.Plugin.Color
{
    public class MvxNativeColorValueConverter : MvxValueConverter<SColor, AColor>
    {
        protected override AColor Convert(SColor value, Type targetType, object parameter, CultureInfo culture) => value.ToNativeColor();
    }
}

namespace MvvmCross.Plugin.Color.Platforms.Android.Binding
{
    public static class MvxColorBindingNameExtensions
    {
        public const string TextColor = "TextColor";

        public static string BindTextColor(this TextView textView) => TextColor;
    }

    /// <summary>"TextColor": takes an Android or a System.Drawing colour.</summary>
    public class MvxTextViewTextColorTargetBinding : MvxAndroidTargetBinding<TextView, object>
    {
        public MvxTextViewTextColorTargetBinding(TextView target) : base(target) { }

        protected override void SetValueImpl(TextView target, object value)
        {
            if (value is AColor color) target.SetTextColor(color);
            else if (value is SColor systemColor) target.SetTextColor(systemColor.ToNativeColor());
        }
    }
}
