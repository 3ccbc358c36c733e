using System;

namespace PrivoDex.Controls.Droid.Framework.Attributes
{
    /// <summary>
    /// Shows the fragment in a page sheet whose look and dismissal follow Behaviour. A presenter
    /// that does not know this attribute shows it as a ModalFragmentPresentation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PageSheetFragmentPresentationAttribute : ModalFragmentPresentationAttribute
    {
        public PageSheetFragmentPresentationAttribute()
        {
        }

        public PageSheetFragmentPresentationAttribute(PageSheetBehaviour behaviour, string navigationIconResourceName = null)
            : base(navigationIconResourceName)
        {
            Behaviour = behaviour;
        }

        public PageSheetBehaviour Behaviour { get; set; } = PageSheetBehaviour.PageSheet;
    }
}
