/*
 * Drives a search over channel feed items. SearchCommand checks for terms, logs an event and asks
 * the message broker to run SearchHandler through a ConnectivityAwareActionMessage. SearchHandler
 * sends a SearchChannelFeedItemsMessage on a background thread and sets IsSearching around the
 * awaited request. Results are read straight from the search model. Each PropertyChanged from that
 * model re-raises SearchResults and logs an event when any results exist.
 */
using System;
using System.Linq;
using MvvmCross.Commands;
using System.Collections.Generic;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Models;
using System.ComponentModel;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.ViewModels
{
    public class SearchViewModel : BaseFeedViewModel
    {
        #region Private members

        private readonly IMessageBroker _messageBroker;
        private readonly ISearchModel _searchModel;
        private readonly ITrackEventManager _trackEventManager;

        /// <summary>
        /// Null until the user types; SearchCommand treats null and empty alike and does nothing
        /// for either.
        /// </summary>
        private string _searchTerms = null;
        private bool _isSearching = false;

        #endregion

        #region Constructor

        public SearchViewModel(IMessageBroker messageBroker,
            ISearchModel searchModel,
            INetworkStatusController networkStatusController,
            OpenDetailPageCommand openDetailPageCommand,
            ITrackEventManager trackEventManager) : base(networkStatusController, openDetailPageCommand)
        {
            _messageBroker = messageBroker;
            _searchModel = searchModel;
            _trackEventManager = trackEventManager;

            // Paired with the removal in ViewDestroy so the model stops holding a reference to
            // this instance.
            _searchModel.PropertyChanged += SearchModel_PropertyChanged;
        }

        #endregion

        #region Bindable properties

        /// <summary>
        /// Reads the model's property on every get. Only the PropertyChanged relay in
        /// SearchModel_PropertyChanged tells bindings that it changed.
        /// </summary>
        public IReadOnlyCollection<ChannelFeedItem> SearchResults => _searchModel.SearchResults;

        public string SearchTerms
        {
            get { return _searchTerms; }
            set
            {
                // Equal values return early, so bindings get no redundant change notification.
                if (_searchTerms == value)
                {
                    return;
                }

                _searchTerms = value;
                RaisePropertyChanged(nameof(SearchTerms));
            }
        }

        public IMvxCommand SearchCommand => new MvxCommand(() =>
        {
            if (string.IsNullOrEmpty(SearchTerms))
            { 
                // Ignore this command if there is no data on which to search
                return;
            }

            // Logged before the broker handles the message, so it counts every invocation with
            // non-empty terms.
            _trackEventManager.TrackContentEvent("Search Initiated");

            // The search is wrapped as an Action so that the message handler, not this class,
            // invokes SearchHandler.
            Action searchAction = SearchHandler;
            var message = new ConnectivityAwareActionMessage(searchAction);
            _messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(message);
        });

        public bool IsSearching
        {
            get { return _isSearching; }
            set
            {
                if (_isSearching == value)
                {
                    return;
                }

                _isSearching = value;
                RaisePropertyChanged(nameof(IsSearching));
            }
        }

        public IMvxCommand SelectSearchResultCommand => new MvxCommand<ChannelFeedItem>(channelFeedItem =>
        {
            _trackEventManager.TrackContentEvent("Selected Search Result");
            // Navigation is left to the base class command once the selection has been logged.
            SelectFeedItemCommand.Execute(channelFeedItem);
        });

        #endregion

        #region ViewModelBase overrides

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            _searchModel.PropertyChanged -= SearchModel_PropertyChanged;
        }

        #endregion

        #region Private methods

        private void SearchHandler()
        {
            InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                // SearchTerms is read when the background work starts, not when the command ran,
                // so text typed in between is what gets searched.
                var message = new SearchChannelFeedItemsMessage(SearchTerms);
                // IsSearching is set back to false only after the awaited request returns; if the
                // request throws, the flag is not reset.
                IsSearching = true;
                await _messageBroker.SendRequest<SearchChannelFeedItemsMessage, bool>(message);
                IsSearching = false;
            });
        }

        private void SearchModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This runs for any property change on the model, not only SearchResults, so the
            // results event can be logged more than once per search.
            if (SearchResults.Any())
            {
                _trackEventManager.TrackContentEvent("Search Returned Results");
            }

            RaisePropertyChanged(nameof(SearchResults));
        }

        #endregion
    }
}
