using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Base view model for all views where feed is represented
    /// </summary>
    public abstract class BaseFeedViewModel : Core.ApiLib.ViewModels.BaseNetworkStatusMonitoringViewModel
    {
        private string _title;
        private readonly ICommand _selectFeedItemCommand;

        public BaseFeedViewModel(INetworkStatusController networkStatusController, OpenDetailPageCommand openDetailPageCommand) : base(networkStatusController)
        {
            _selectFeedItemCommand = openDetailPageCommand;
        }

        #region Presentation

        public IMvxCommand SelectFeedItemCommand => new MvxCommand<ChannelFeedItem>(channelFeedItem =>
        {
            _selectFeedItemCommand.Execute(channelFeedItem);
        });

        /// <summary>
        /// Gets the feed card size for dynamically resizing of feed item modules
        /// </summary>
        public FeedCardSize FeedCardSize { get; protected set; }

        /// <summary>
        /// Gets the title for the feed view
        /// </summary>
        public string Title
        {
            get => _title;

            protected set
            {
                if (_title == value)
                {
                    return;
                }

                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Message that shows when feed has no items
        /// </summary>
        public virtual string EmptyListHeaderMessage { get; protected set; }

        /// <summary>
        /// Gets whether empty list header message should be shown or not
        /// </summary>
        public virtual bool ShowEmptyListHeaderMessage { get; }

        #endregion
    }


    public abstract class BaseFeedViewModel<TParameter> : BaseFeedViewModel, IMvxViewModel<TParameter>
    {
        public BaseFeedViewModel(INetworkStatusController networkStatusController, OpenDetailPageCommand openDetailPageCommand) : base(networkStatusController, openDetailPageCommand)
        {
        }

        #region Presentation

        /// <summary>
        /// Initialization logic for form should go here for all share to views 
        /// </summary>
        public abstract void Prepare(TParameter parameter);

        #endregion
    }
}
