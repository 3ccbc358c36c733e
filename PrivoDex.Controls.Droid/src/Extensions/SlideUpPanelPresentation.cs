namespace PrivoDex.Controls.Droid.Extensions
{
    /// <summary>
    /// How SlideUpPanelLayout.PresentPanel shows the full panel.
    /// </summary>
    public enum SlideUpPanelPresentation
    {
        /// <summary>The panel rests at the bottom at its own height.</summary>
        Collapsed
    }
}
