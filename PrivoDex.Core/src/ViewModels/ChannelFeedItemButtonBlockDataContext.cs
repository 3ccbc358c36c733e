using System.Windows.Input;

using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// A data context object intended for binding to UI elements rendering button view state. The <see cref="ContentViewModel"/> property points to the parent content block container view model.
    /// </summary>
    public class ChannelFeedItemButtonBlockDataContext : ChannelFeedItemContentBlockDataContext<ChannelFeedItemButtonBlock>
    {
        public ChannelFeedItemButtonBlockDataContext(ChannelFeedItemButtonBlock contentBlock, IChannelFeedItemContentViewModel contentViewModel) : base(contentBlock, contentViewModel)
        {
        }

        /// <summary>
        /// Tunnels to <see cref="BaseChannelFeedItemContentViewModel.ExecuteButtonActionCommand"/>.
        /// </summary>
        public ICommand ActionCommand
        {
            get
            {
                return ContentViewModel.ExecuteButtonActionCommand;
            }
        }
    }
}
