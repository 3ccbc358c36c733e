/*
 * Hosts the search page for SearchViewModel. SetupView styles the result-count and no-results
 * labels, the search box and its inner text field, and registers one cell template for channel
 * feed items. Query submit, query change and view-model PropertyChanged handlers are attached in
 * OnResume and detached in OnPause, so they fire only while the page is resumed; Dispose detaches
 * them again. Submitting clears focus and runs SearchCommand, and a new SearchResults value
 * rewrites the count text and the no-results label. UserVisibleHint moves focus and the soft
 * keyboard to the search box when the pager shows the page, and hides them when it leaves.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.Graphics;
using Android.OS;
using AndroidX.AppCompat.Widget;
using MvvmCross.Base;
using static Android.Views.ViewGroup;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using PrivoDex.Controls.Droid.Controls;
using PrivoDex.Controls.Droid.Extensions;
using PrivoDex.Controls.Droid.Framework.Attributes;
using PrivoDex.Core.ViewModels;
using PrivoDex.Droid.Controls;
using PrivoDex.Droid.Extensions;
using PrivoDex.Core.ApiLib;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using Xamarin.Essentials;
using EditText = Android.Widget.EditText;
using ListView = PrivoDex.Droid.Controls.ListView;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace PrivoDex.Droid.Views
{
    [Preserve(AllMembers = true)]
    [Register("SearchPage")]
    [ViewPagerFragmentPresentation(false, null, "ViewPager", null, true, typeof(TabNavigationPage))]
    public class SearchPage : ContentFragment<SearchViewModel>
    {
        /// <summary>
        /// All four views are assigned in SetupView and released in Dispose. The handlers read
        /// _noResultsFound and _searchResultsCount.
        /// </summary>
        private TextView _searchResultsCount;
        private TextView _noResultsFound;
        private SearchView _searchView;
        private ListView _listView;

        private bool _disposed;
        
        /// <summary>
        /// Re-read on each access, so styling uses the colors current at that moment.
        /// </summary>
        private IAppColorTheme Colors => AppConfigManager.RemoteConfig.Colors;
        
        public SearchPage() : base(Resource.Layout.SearchPage)
        {
        }

        protected SearchPage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetupView();
        }
        
        public override void OnResume()
        {
            base.OnResume();

            // Paired with the removals in OnPause, so a pause and resume cycle never leaves a
            // handler attached twice.
            _searchView.QueryTextSubmit += SearchView_QueryTextSubmit;
            _searchView.QueryTextChange += SearchView_QueryTextChange;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public override void OnPause()
        {
            // Handlers are detached before base.OnPause, so no search event reaches the page while
            // it is paused.
            _searchView.QueryTextSubmit -= SearchView_QueryTextSubmit;
            _searchView.QueryTextChange -= SearchView_QueryTextChange;
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            
            base.OnPause();
        }

        public override bool UserVisibleHint
        {
            get => base.UserVisibleHint;
            set
            {
                base.UserVisibleHint = value;
                
                // The pager sets the hint before the page's view is made; then there is no search
                // box to focus yet.
                if (_searchView == null)
                {
                    return;
                }

                // "input_method" is the system service name for the InputMethodManager.
                var inputMethodManager = Context.GetSystemService("input_method") as InputMethodManager;
                if (value)
                {
                    // Focus is requested first, so FindFocus returns the focused view inside the
                    // search box and the keyboard opens for it.
                    _searchView.RequestFocus();
                    inputMethodManager.ShowSoftInput(_searchView.FindFocus(), 0);
                }
                else
                {
                    // Focus is cleared and the keyboard closed through the search view's window
                    // token when the page stops being visible.
                    _searchView.ClearFocus();
                    inputMethodManager.HideSoftInputFromWindow(_searchView.WindowToken, HideSoftInputFlags.None);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (disposing)
            {
                _listView.Dispose();
                _listView = null;

                // Also detached here. Removing handlers that OnPause already removed leaves the
                // events unchanged.
                _searchView.QueryTextSubmit -= SearchView_QueryTextSubmit;
                _searchView.QueryTextChange -= SearchView_QueryTextChange;
                _searchView.Dispose();
                _searchView = null;
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                
                _searchResultsCount.Dispose();
                _searchResultsCount = null;
                _noResultsFound.Dispose();
                _noResultsFound = null;
            }

            base.Dispose(disposing);
        }

        private void SetupView()
        {
            if (string.IsNullOrEmpty(ViewModel.Title))
            {
                SetNavigationToolbarIcon(AppConfigManager.RemoteConfig.GetRemoteAssetUrl("homeheaderimage.png"));
            }
            else
            {
                Title = ViewModel.Title;
            }

            _searchResultsCount = FindViewById<TextView>(Resource.Id.SearchResultsCount);
            _searchResultsCount.TextSize = (float) AppFontSizes.S;
            _searchResultsCount.SetCustomTypeFace();
            _searchResultsCount.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            // The count label starts empty and stays empty until a search returns at least one
            // result.
            _searchResultsCount.Text = null;

            _noResultsFound = FindViewById<TextView>(Resource.Id.NoResultsFound);
            _noResultsFound.TextSize = (float) AppFontSizes.XL;
            _noResultsFound.SetCustomTypeFace();
            _noResultsFound.SetTextColor(Colors.AppGrayColor.ToPlatformColor());
            _noResultsFound.Text = LocalizationResources.SearchNoResultsFoundText;
            // Hidden until a search comes back with no results.
            _noResultsFound.Visibility = ViewStates.Gone;

            _searchView = FindViewById<SearchView>(Resource.Id.SearchView);
            _searchView.QueryHint = LocalizationResources.SearchBarPlaceholderText;

            // The text field inside the SearchView is found by resolving the "search_src_text" id
            // by name under the app package at runtime.
            var searchPlateResourceId =
                Context.Resources.GetIdentifier("search_src_text", "id", Activity.PackageName);
            var searchEditText = _searchView.FindViewById<EditText>(searchPlateResourceId);

            searchEditText.SetTextColor(Colors.DefaultTextColor.ToPlatformColor());
            searchEditText.SetHintTextColor(Colors.AppGrayColor.ToPlatformColor());
            searchEditText.SetCustomTypeFace();

            _listView = FindViewById<ListView>(Resource.Id.ListView);
            // Only ChannelFeedItem gets a cell, so every result uses the standard feed cell.
            _listView.RegisterViewCellTemplate(Resource.Layout.ChannelFeedItemViewCell,
                typeof(Core.Models.ValueObjects.ChannelFeedItem));
        }

        private void SearchView_QueryTextSubmit(object sender, SearchView.QueryTextSubmitEventArgs e)
        {
            // Focus leaves the box before the search command runs.
            _searchView.ClearFocus();
            ViewModel.SearchCommand.Execute();
        }

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            // Clearing the query hides the no-results label. Other text changes leave both labels
            // as they are until SearchResults changes.
            if (string.IsNullOrEmpty(e.NewText))
            {
                _noResultsFound.Visibility = ViewStates.Gone;
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of SearchResults updates the labels.
            if (e.PropertyName.Equals(nameof(ViewModel.SearchResults)))
            {
                UpdateLabelStates();
            }
        }

        private void UpdateLabelStates()
        {
            // With zero results the no-results label shows and the count text is cleared.
            var hasResults = ViewModel.SearchResults.Any();
            _noResultsFound.Visibility = hasResults ? ViewStates.Gone : ViewStates.Visible;

            if (!hasResults)
            {
                _searchResultsCount.Text = null;
                return;
            }

            // With 3 results and ResultsText "results for {0}", the text becomes "3 results for "
            // plus SearchTerms. With 1 result, ResultText alone is used. In both branches "{0}" is
            // replaced by SearchTerms.
            var numResults = ViewModel.SearchResults.Count();
            _searchResultsCount.Text = (numResults > 1
                ? $"{numResults} {LocalizationResources.SearchResultsLabelResultsText}"
                : LocalizationResources.SearchResultsLabelResultText).Replace("{0}", ViewModel.SearchTerms);
        }
    }
}
