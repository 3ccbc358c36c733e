/*
 * Exposes a promoted item, a feed list and an empty-list state, all computed by a
 * PromotedFeedManager over the channel feed model's items. It also keeps a small comment
 * collection for the promoted item. The constructor attaches a handler to the manager and then
 * hands it the feed. The handler maps the manager's property names onto this view model's names. A
 * change of promoted item also retargets the comment filter and may set IsFirstFeedItemLoaded.
 * Several properties read and write the manager directly. ViewDestroy detaches the handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MvvmCross.ViewModels;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Comparers;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ApiLib.Controllers;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Base view model for all views where promoted feed is represented
    /// </summary>
    public abstract class BasePromotedFeedViewModel : BaseFeedViewModel
    {
        #region Construtors

        protected BasePromotedFeedViewModel
        (
            ICommentsModel commentsModel,
            IChannelFeedModel channelFeedModel,
            INetworkStatusController networkStatusController,
            OpenDetailPageCommand openDetailPageCommand
        ) : base(networkStatusController, openDetailPageCommand)
        {
            // The starting filter rejects every comment, so nothing shows until a promoted item
            // arrives. Comments are sorted newest first with LimitItems set to 2.
            PromotedItemComments = new SynchronizedFilterAndSortCollection<Comment>(commentsModel.Comments)
            {
                Filter = d => false,
                SortDescending = true,
                IsSorted = true,
                LimitItems = 2,
                Comparer = new CommentCreationDateTimeComparer()
            };

            _promotedFeedManager = new PromotedFeedManager();
            // The handler is attached before Source is assigned, so any notification raised by
            // assigning the source already reaches this view model.
            _promotedFeedManager.PropertyChanged += PromotedFeedManager_PropertyChanged;
            _promotedFeedManager.Source = channelFeedModel.FeedItems;
        }

        #endregion


        #region Properties
        public SynchronizedFilterAndSortCollection<Comment> PromotedItemComments { get; }

        /// <summary>
        /// Stored on the manager rather than here; subclasses set it through the protected setter.
        /// </summary>
        public bool CanShowPromotedItem
        {
            get { return _promotedFeedManager.CanShowPromotedItem; }

            protected set { _promotedFeedManager.CanShowPromotedItem = value; }
        }

        public bool ShowPromotedItem => _promotedFeedManager.ShowPromotedItem;

        public ChannelFeedItem PromotedItem => _promotedFeedManager.PromotedItem;

        public IReadOnlyList<ChannelFeedItem> FeedItems => _promotedFeedManager.Feed;

        /// <summary>
        /// Set to true once and never reset in this class. It is set after a promoted item or feed
        /// change in which FeedItems is not an empty list.
        /// </summary>
        bool _isFirstFeedItemLoaded;
        public bool IsFirstFeedItemLoaded
        {
            get => _isFirstFeedItemLoaded;

            private set
            {
                if (_isFirstFeedItemLoaded == value)
                {
                    return;
                }

                _isFirstFeedItemLoaded = value;
                RaisePropertyChanged(nameof(IsFirstFeedItemLoaded));
            }
        }

        /// <summary>
        /// Read and written straight through on the manager, like EmptyListHeaderMessage below.
        /// </summary>
        public int LimitItems
        {
            get => _promotedFeedManager.LimitItems;

            protected set => _promotedFeedManager.LimitItems = value;
        }

        public override string EmptyListHeaderMessage
        {
            get => _promotedFeedManager.EmptyListMessage;

            protected set => _promotedFeedManager.EmptyListMessage = value;
        }

        public override bool ShowEmptyListHeaderMessage => _promotedFeedManager.ShowEmptyListMessage;

        #endregion


        #region MVVM lifecycle

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            // Detaching stops the manager from raising property changes on this view model after
            // its view is destroyed.
            _promotedFeedManager.PropertyChanged -= PromotedFeedManager_PropertyChanged;
        }

        #endregion


        #region Utilities

        /// <summary>
        /// Subclasses narrow the feed through the manager; the manager's own notifications then
        /// reach this view model through the handler.
        /// </summary>
        protected void SetFilter(Func<ChannelFeedItem, bool> filter)
        {
            _promotedFeedManager.SetFilter(filter);
        }

        #endregion


        #region Events

        void PromotedFeedManager_PropertyChanged(object s, PropertyChangedEventArgs e)
        {
            // Manager names are mapped onto this class's names: ShowEmptyListMessage becomes
            // ShowEmptyListHeaderMessage, and Feed becomes FeedItems. PromotedItem has the same
            // name in both.
            if (e.PropertyName.Equals(nameof(PromotedItem)))
            {
                RaisePropertyChanged(nameof(PromotedItem));
                CheckIfFirstFeedItemLoaded();
                // Runs after the notification so the comment filter matches the new promoted item.
                UpdatePromotedItemCommentsFilter();
            }
            else if (e.PropertyName.Equals(nameof(PromotedFeedManager.ShowPromotedItem)))
            {
                RaisePropertyChanged(nameof(ShowPromotedItem));
            }
            else if (e.PropertyName.Equals(nameof(PromotedFeedManager.ShowEmptyListMessage)))
            {
                RaisePropertyChanged(nameof(ShowEmptyListHeaderMessage));
            }
            else if (e.PropertyName.Equals(nameof(PromotedFeedManager.Feed)))
            {
                RaisePropertyChanged(nameof(FeedItems));
                CheckIfFirstFeedItemLoaded();
            }
        }

        void CheckIfFirstFeedItemLoaded()
        {
            // A null FeedItems makes the comparison false, so it counts as loaded. Only an empty
            // list returns early.
            if (FeedItems?.Any() == false)
            {
                return;
            }

            IsFirstFeedItemLoaded = true;
        }

        void UpdatePromotedItemCommentsFilter()
        {
            // The lambda reads PromotedItem each time it is evaluated, not when it is created.
            // Refresh is then called on the collection after the filter is swapped.
            PromotedItemComments.Filter = d => d.ChannelFeedItemId.Equals(PromotedItem?.Id);
            PromotedItemComments.Refresh();
        }

        #endregion

        readonly PromotedFeedManager _promotedFeedManager;
    }

    /// <summary>
    /// Base view model for all views where promoted feed is represented
    /// </summary>
    public abstract class BasePromotedFeedViewModel<TParameter> : BasePromotedFeedViewModel, IMvxViewModel<TParameter>
    {
        #region Construtors

        /// <summary>
        /// Passes every dependency to the base constructor unchanged; the type parameter only adds
        /// Prepare.
        /// </summary>
        public BasePromotedFeedViewModel
        (
            ICommentsModel commentsModel,
            IChannelFeedModel channelFeedModel,
            INetworkStatusController networkStatusController,
            OpenDetailPageCommand openDetailPageCommand
        ) : base(commentsModel, channelFeedModel, networkStatusController, openDetailPageCommand)
        {
        }

        #endregion

        #region Presentation logic

        /// <summary>
        /// Initialization logic for form should go here for all share to views 
        /// </summary>
        public abstract void Prepare(TParameter parameter);

        #endregion
    }
}
