/*
 * Navigation bundle whose single NavigationMode entry is ClearDuplicates, for presenters that read
 * that key.
 */
using System.Collections.Generic;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Framework.PresentationBundles
{
    public class PopDuplicatesPresentationBundle : MvxBundle
    {
        public PopDuplicatesPresentationBundle() : base(new Dictionary<string, string>
        {
            {"NavigationMode", "ClearDuplicates"}
        })
        {
        }
    }
}
