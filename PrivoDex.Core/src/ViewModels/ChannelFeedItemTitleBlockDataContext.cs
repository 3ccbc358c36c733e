/*
 * Data context for a title block. It exposes the parent's OpenContentAuthorFeedPageCommand as
 * ShowAuthorProfileCommand, which in the detail view model opens the author's feed page. The
 * parent's change notification for that command is turned into one for ShowAuthorProfileCommand.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using PrivoDex.Core.Mediators;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    public class ChannelFeedItemTitleBlockDataContext:ChannelFeedItemContentBlockDataContext<ChannelFeedItemTitleBlock>
    {
        public ChannelFeedItemTitleBlockDataContext(ChannelFeedItemTitleBlock contentBlock, IChannelFeedItemContentViewModel contentViewModel) : base(contentBlock, contentViewModel)
        {
        }

        public ICommand ShowAuthorProfileCommand
        {
            get
            {
                return ContentViewModel.OpenContentAuthorFeedPageCommand;
            }
        }

        protected override void ContentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Handled here and returned early. All other property names fall through to the base
            // handler.
            if (e.PropertyName.Equals(BindingProxy.GetPropertyName<IChannelFeedItemContentViewModel>(ds=>ds.OpenContentAuthorFeedPageCommand)))
            {
                RaisePropertyChanged(()=>ShowAuthorProfileCommand);
                return;
            }

            base.ContentViewModel_PropertyChanged(sender, e);
        }
    }
}
