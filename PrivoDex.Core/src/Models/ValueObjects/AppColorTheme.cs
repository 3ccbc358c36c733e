/*
 * Supplies the app's colour palette as plain settable values. The secondary and caption colours
 * are kept in nullable fields. While a field is unset, its getter reads the current primary
 * colour, so later changes to the primary pair show through. Each setter takes a non-nullable
 * Color, so once assigned a field cannot be unset again.
 */
using System.Drawing;
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.Models.ValueObjects
{
    // The remote config sets only the primary, auth background and auth button colours. The
    // secondary and caption colours follow the primary pair until set; the rest have fixed defaults.
    internal class AppColorTheme : IAppColorTheme
    {
        private Color? _appSecondaryColor;
        private Color? _appSecondaryContrastColor;
        private Color? _appCaptionColor;
        private Color? _appCaptionContrastColor;

        public Color AppPrimaryColor { get; set; }
        public Color AppPrimaryContrastColor { get; set; }
        public Color AuthBackgroundColor { get; set; }
        public Color AuthBackgroundContrastColor { get; set; }
        public Color AuthButtonColor { get; set; }
        public Color AuthButtonContrastColor { get; set; }

        public Color AppSecondaryColor
        {
            // Example: with AppPrimaryColor set to P and nothing assigned here, this reads P.
            // After assigning S, it reads S even if the primary colour later changes.
            get => _appSecondaryColor ?? AppPrimaryColor;
            set => _appSecondaryColor = value;
        }

        public Color AppSecondaryContrastColor
        {
            get => _appSecondaryContrastColor ?? AppPrimaryContrastColor;
            set => _appSecondaryContrastColor = value;
        }

        public Color AppCaptionColor
        {
            get => _appCaptionColor ?? AppPrimaryColor;
            set => _appCaptionColor = value;
        }

        public Color AppCaptionContrastColor
        {
            get => _appCaptionContrastColor ?? AppPrimaryContrastColor;
            set => _appCaptionContrastColor = value;
        }

        /// <summary>
        /// These defaults are set at construction, and any assignment replaces them. They never
        /// follow the primary colours.
        /// </summary>
        public Color AppWarnColor { get; set; } = Color.FromArgb(0xD3, 0x2F, 0x2F);
        public Color AppWarnContrastColor { get; set; } = Color.White;
        public Color AppGrayColor { get; set; } = Color.FromArgb(0x8E, 0x8E, 0x93);
        public Color AppGrayContrastColor { get; set; } = Color.White;
        public Color DefaultTextColor { get; set; } = Color.FromArgb(0x21, 0x21, 0x21);
        public Color AppCommentBackgroundColor { get; set; } = Color.FromArgb(0xF0, 0xF0, 0xF0);
    }
}
