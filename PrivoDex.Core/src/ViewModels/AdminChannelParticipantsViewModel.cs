/*
 * Edits which users can view an admin channel. The channel's permissions are shown grouped by each
 * user's first letter and narrowed by a debounced search, and tapping a user flips their view
 * permission. Prepare must run first, since it stores the parameter and builds the filtered
 * collection the other members read. Changes in that collection regroup on a background thread,
 * and every change to the groups refreshes the count text.
 */
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PrivoDex.Core.ViewModels
{
    public class AdminChannelParticipantsViewModel : MvxViewModel<AdminChannelParticipantsViewModelParameter>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IPlatformServices _platformServices;

        /// <summary>
        /// Filtered view built over the channel's permission list; searching narrows it and
        /// GroupUsers reads from it.
        /// </summary>
        private SynchronizedFilterAndSortCollection<AdminChannelPermission> _permissions;
        private AdminChannelParticipantsViewModelParameter _viewModelParameter;
        private string _searchQuery;
        private string _previousSearchQuery;

        public AdminChannelParticipantsViewModel(IMvxNavigationService navigationService, IPlatformServices platformServices)
        {
            _navigationService = navigationService;
            _platformServices = platformServices;

            GroupedUsers = new MvxObservableCollection<ItemsGroup>();
            // Every change to the groups re-raises SelectedOutOfText; the handler is removed in
            // ViewDestroy.
            GroupedUsers.CollectionChanged += GroupedUsers_CollectionChanged;
        }

        public IMvxViewModel RootViewModel
        {
            get => _viewModelParameter.RootViewModel;
        }

        public MvxObservableCollection<ItemsGroup> GroupedUsers { get; }

        /// <summary>
        /// Counts over the whole channel permission list, not the search result: 3 viewers among 5
        /// permissions give "3/5". Needs Prepare to have set the parameter.
        /// </summary>
        public string SelectedOutOfText
        {
            get
            {
                var checkedChannelUsersCount = _viewModelParameter.Channel.Permissions
                   .ToList()
                   .Count(p => p.UserCanView);

                var channelParticipantsCount = _viewModelParameter.Channel.Permissions.Count();

                return $"{checkedChannelUsersCount}/{channelParticipantsCount}";
            }
        }

        public string SearchQuery
        {
            get => _searchQuery;

            set
            {
                if (_searchQuery == value)
                {
                    return;
                }

                _searchQuery = value;
                RaisePropertyChanged(nameof(SearchQuery));

                UpdateUserFilter();
            }
        }

        public ICommand DoneCommand
        {
            get => new MvxAsyncCommand(DoneCommand_Handler);
        }

        public ICommand DismissViewCommand
        {
            get => new MvxAsyncCommand(DismissViewCommand_Handler);
        }

        public ICommand ToggleParticipantCommand
        {
            get => new MvxAsyncCommand<AdminChannelPermission>(ToggleParticipantCommand_Handler);
        }

        public override void Prepare(AdminChannelParticipantsViewModelParameter parameter)
        {
            _viewModelParameter = parameter;

            _permissions = new SynchronizedFilterAndSortCollection<AdminChannelPermission>(
                _viewModelParameter.Channel.Permissions);

            _permissions.CollectionChanged += Permissions_CollectionChanged;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Grouping runs on the calling thread and is awaited, so the first list is ready when
            // Initialize finishes.
            await GroupUsers();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            _permissions.CollectionChanged -= Permissions_CollectionChanged;
            GroupedUsers.CollectionChanged -= GroupedUsers_CollectionChanged;
        }

        /// <summary>
        /// Toggles have already changed UserCanView on the permission items, so closing is the only
        /// step left.
        /// </summary>
        private Task<bool> DoneCommand_Handler()
        {
            return _navigationService.Close(this);
        }

        /// <summary>
        /// Closes the root view model from the parameter rather than this screen.
        /// </summary>
        private Task<bool> DismissViewCommand_Handler()
        {
            return _navigationService.Close(_viewModelParameter.RootViewModel);
        }

        private Task ToggleParticipantCommand_Handler(AdminChannelPermission permission)
        {
            // The channel owner's permission cannot change; an alert with no title is shown and
            // UserCanView stays as is.
            if (permission.UserIsChannelOwner)
            {
                return _platformServices.DialogProvider.DisplayAlert(
                    null,
                    LocalizationResources.AdminChannelParticipantOwnerDialogTitle,
                    LocalizationResources.DialogButtonOk);
            }

            permission.UserCanView = !permission.UserCanView;
            // Raised directly so the count text shows the flip at once.
            RaisePropertyChanged(nameof(SelectedOutOfText));

            return Task.CompletedTask;
        }

        /// <summary>
        /// Groups by the upper-cased first letter of each name and orders members by name and
        /// groups by title: Zoe, amy and Al give A [Al, amy] and Z [Zoe]. Every name needs at least
        /// one character. Groups are replaced only when they differ, which also spares a needless
        /// count notice.
        /// </summary>
        private Task GroupUsers()
        {
            var source = _permissions.ToList()
                .GroupBy((AdminChannelPermission x) => x.User.Name.Substring(0, 1).ToUpper(), (string alphabet, IEnumerable<AdminChannelPermission> subList) =>
                {
                    var itemGroup = new ItemsGroup(alphabet);
                    var safeSubList = subList.OrderBy(x => x.User.Name).ToList();
                    itemGroup.AddRange(safeSubList);

                    return itemGroup;
                })
                .OrderBy(x => x.Title)
                .ToList();

            if (GroupedUsers.SequenceEqual(source, new GroupedUsersEqualityComparer()))
            {
                // No change in our collection. Don't update
                return Task.CompletedTask;
            }

            GroupedUsers.ReplaceWith(source);
            RaisePropertyChanged(nameof(GroupedUsers));

            return Task.CompletedTask;
        }

        /// <summary>
        /// Groups match when titles are equal and members match in order by their own Equals; the
        /// hash uses only the title, 0 for null.
        /// </summary>
        private class GroupedUsersEqualityComparer : IEqualityComparer<ItemsGroup>
        {
            public bool Equals(ItemsGroup x, ItemsGroup y)
            {
                var result =
                    x.Title == y.Title && x.ToArray().SequenceEqual(y.ToArray());

                return result;
            }

            public int GetHashCode(ItemsGroup obj)
            {
                return obj?.Title?.GetHashCode() ?? 0;
            }
        }

        private void Permissions_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Starts regrouping on a background thread without awaiting it.
            InvocationHelper.InvokeOnBackgroundThreadAsync(GroupUsers);
        }

        private void GroupedUsers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(SelectedOutOfText));
        }

        /// <summary>
        /// Each call waits 500 ms and then reads the current SearchQuery; quick edits leave several
        /// pending runs that see the same final text, and only the first applies it, since the rest
        /// match _previousSearchQuery.
        /// </summary>
        private void UpdateUserFilter()
        {
            InvocationHelper.InvokeOnBackgroundThreadAsync(
                async () =>
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(500));

                    if (_previousSearchQuery == SearchQuery)
                    {
                        return;
                    }

                    if (string.IsNullOrEmpty(SearchQuery))
                    {
                        _previousSearchQuery = SearchQuery;
                        _permissions.Filter = null;
                    }
                    else
                    {
                        _previousSearchQuery = SearchQuery;
                        // The lower-cased query is split on spaces, and a permission is kept when
                        // the user name contains any word: "an li" keeps Anna and Lisa. The lambda
                        // reads SearchQuery each time it is evaluated.
                        _permissions.Filter = (AdminChannelPermission permission) =>
                           SearchQuery.ToLower().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                            .Any(permission.User.Name.ToLower().Contains);
                    }

                    _permissions.Refresh();
                });
        }
    }
}
