using System.ComponentModel;

using MvvmCross.ViewModels;
using MvvmCross.WeakSubscription;

using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// A generic base class to data contexts for <see cref="ChannelFeedItemContentBlock"/>-derived classes. Intended for creating convenience layiers above the content blocks when binding to UI elements rendering their view state.
    /// </summary>
    public class ChannelFeedItemContentBlockDataContext<TChannelFeedItemContentBlock> : MvxNotifyPropertyChanged where TChannelFeedItemContentBlock: ChannelFeedItemContentBlock
    {
        private MvxNotifyPropertyChangedEventSubscription _contentViewModelSubscription;
        #region Constructors
        public ChannelFeedItemContentBlockDataContext(TChannelFeedItemContentBlock contentBlock, IChannelFeedItemContentViewModel contentViewModel)
        {
            ContentBlock = contentBlock;
            ContentViewModel = contentViewModel;

            _contentViewModelSubscription = ContentViewModel.WeakSubscribe(ContentViewModel_PropertyChanged);
        }

        ~ChannelFeedItemContentBlockDataContext()
        {
            _contentViewModelSubscription?.Dispose();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the view state content block to which this data context instance is bound.
        /// </summary>
        /// <value>The content block.</value>
        public TChannelFeedItemContentBlock ContentBlock { get; }

        /// <summary>
        /// Gets the view model of the content to which this data context instance is bound.
        /// </summary>
        /// <value>The content view model.</value>
        protected IChannelFeedItemContentViewModel ContentViewModel { get; }

        #endregion

        #region Methods
        /// <summary>
        /// Notifies the subclasses about property changes on the <see cref="ContentViewModel"/> instance. The default implementation does nothing.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="eventArgs">Event arguments.</param>
        protected virtual void ContentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
        }
        #endregion
    }
}
