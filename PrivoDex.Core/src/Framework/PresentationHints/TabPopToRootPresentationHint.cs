/*
 * Presentation hint with no bundle, so presenters act on its type alone.
 */
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Framework.PresentationHints
{
    public class TabPopToRootPresentationHint : MvxPresentationHint
    {
        public TabPopToRootPresentationHint() : base(default(MvxBundle))
        {
        }
    }
}
