using System.Drawing;

namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
    public class BrowserOptions
    {
        /// <summary>
        /// Gets or sets whether we should use the Safari View Controller.  This should always be true unless we find an issue with this option as it
        /// allows the application to continue running in the background and eliminates the need for <see cref="UseSafariReaderMode"/> and <see cref="ChromeShowTitle"/>.
        /// </summary>
        public bool UseSafariWebViewController { get; set; } = true;

        /// <summary>
        /// Gets or sets whether we should use the Safari Reader Mode if available.  This should only be set to true when <see cref="UseSafariWebViewController"/> is false.
        /// </summary>
        public bool UseSafariReaderMode { get; set; }

        /// <summary>
        /// Gets or sets whether the title is shown if Chrome is being used.
        /// </summary>
        public bool ChromeShowTitle { get; set; } = true;

        /// <summary>
        /// Gets or sets a color for the toolbar's background if Chrome is being used.
        /// </summary>
        public Color? ChromeToolbarColor { get; set; }
    }
}
