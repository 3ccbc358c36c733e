/*
 * Data context for a file block in a feed item's content. It exposes the parent view model's
 * PreviewDocumentCommand as OpenDocumentCommand and turns the parent's change notification for
 * that command into one for OpenDocumentCommand.
 */
using System.ComponentModel;
using System.Windows.Input;
using PrivoDex.Core.Mediators;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    public class ChannelFeedItemFileBlockDataContext:ChannelFeedItemContentBlockDataContext<ChannelFeedItemFileBlockSource>
    {
        #region Constructor

        public ChannelFeedItemFileBlockDataContext(ChannelFeedItemFileBlockSource contentBlock, IChannelFeedItemContentViewModel contentViewModel) 
            : base(contentBlock, contentViewModel)
        {
        }

        #endregion

        #region Properties

        public ICommand OpenDocumentCommand
        {
            get
            {
                // Read from the parent on every access. In the detail view model, that read builds
                // a fresh command each time.
                return ContentViewModel.PreviewDocumentCommand;
            }
        }

        #endregion

        #region Methods

        protected override void ContentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The early return means this notification never reaches the base handler. Every other
            // property name is passed on to it.
            if (e.PropertyName.Equals(BindingProxy.GetPropertyName<IChannelFeedItemContentViewModel>(ds=>ds.PreviewDocumentCommand)))
            {
                RaisePropertyChanged(()=>OpenDocumentCommand);
                return;
            }

            base.ContentViewModel_PropertyChanged(sender, e);
        }

        #endregion
    }
}
