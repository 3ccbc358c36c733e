/*
 * Base for models whose visible data depends on the current content scope. It subscribes to
 * ContentScopeChanged on construction, forwards each event to OnContentScopeChanged, and detaches
 * in its finalizer.
 */
using System;
using PrivoDex.Core.Utilities;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.Models
{
    public abstract class ContentScopeAwareModel : MvxNotifyPropertyChanged
    {
        public ContentScopeAwareModel(IAppContentScopeConstraint contentScopeConstraint)
        {
            ContentScopeConstraint = contentScopeConstraint;
            ContentScopeConstraint.ContentScopeChanged += ContentScopeConstraint_ContentScopeChanged;
        }

        ~ContentScopeAwareModel()
        {
            ContentScopeConstraint.ContentScopeChanged -= ContentScopeConstraint_ContentScopeChanged;
        }

        protected IAppContentScopeConstraint ContentScopeConstraint { get; }
        /// <summary>
        /// Read from the constraint on each access, so it gives the current library Id.
        /// </summary>
        protected Guid ContentLibraryId => ContentScopeConstraint.ContentLibraryId;

        protected abstract void OnContentScopeChanged();

        private void ContentScopeConstraint_ContentScopeChanged(object sender, EventArgs e)
        {
            OnContentScopeChanged();
        }
    }
}
