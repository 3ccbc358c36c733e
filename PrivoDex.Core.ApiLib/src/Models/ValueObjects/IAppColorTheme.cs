using System.Drawing;

namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    /// <summary>
    /// App color palette made of System.Drawing colors; most colors are paired with a contrast
    /// color, such as AppPrimaryColor with AppPrimaryContrastColor.
    /// </summary>
    public interface IAppColorTheme
    {
        Color AppPrimaryColor { get; }

        Color AppPrimaryContrastColor { get; }

        Color AppSecondaryColor { get; }

        Color AppSecondaryContrastColor { get; }

        Color AuthBackgroundColor { get; }

        Color AuthBackgroundContrastColor { get; }

        Color AuthButtonColor { get; }

        Color AuthButtonContrastColor { get; }

        Color AppWarnColor { get; }

        Color AppWarnContrastColor { get; }

        Color AppGrayColor { get; }

        Color AppGrayContrastColor { get; }

        /// <summary>
        /// DefaultTextColor and AppCommentBackgroundColor have no contrast partner.
        /// </summary>
        Color DefaultTextColor { get; }

		Color AppCaptionColor { get; }

		Color AppCaptionContrastColor { get; }

		Color AppCommentBackgroundColor { get; }
	}
}
