/*
 * Exposes the more-menu groups from IMoreMenuModel as a snapshot list and rebuilds that list
 * whenever the model's collection changes. Initialize builds the first snapshot. The change
 * handler is attached in the constructor and again in ViewAppearing, which also rebuilds the
 * snapshot. ViewDisappeared detaches the handler, so changes made while the view is hidden are
 * picked up on its next appearance.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;

namespace PrivoDex.Core.ViewModels
{
    public class MoreViewModel : BaseNetworkStatusMonitoringViewModel
    {
        private readonly IMoreMenuModel _moreMenuModel;

        public MoreViewModel(IMoreMenuModel moreMenuModel, INetworkStatusController networkStatusController) : base(networkStatusController)
        {
            _moreMenuModel = moreMenuModel;
            _moreMenuModel.MenuItems.CollectionChanged += MenuItems_CollectionChanged;
        }

        ~MoreViewModel()
        {
            _moreMenuModel.MenuItems.CollectionChanged -= MenuItems_CollectionChanged;
        }

        public string Title { get; private set; }

        public IReadOnlyCollection<ItemsGroup<IMoreMenuItem>> MenuItems { get; private set; }

        /// <summary>
        /// Items whose Command is null are ignored; other items run their command with a null
        /// parameter.
        /// </summary>
        public ICommand SelectMenuItemCommand => new MvxCommand<IMoreMenuItem>(item => item.Command?.Execute(null));

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Removing before adding keeps exactly one subscription, even though the constructor
            // has already added one.
            _moreMenuModel.MenuItems.CollectionChanged -= MenuItems_CollectionChanged;
            _moreMenuModel.MenuItems.CollectionChanged += MenuItems_CollectionChanged;
            UpdateMenuItemsCollection();
        }

        public override void ViewDisappeared()
        {
            _moreMenuModel.MenuItems.CollectionChanged -= MenuItems_CollectionChanged;
            base.ViewDisappeared();
        }

        public override Task Initialize()
        {
            UpdateMenuItemsCollection();
            return base.Initialize();
        }

        private void MenuItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateMenuItemsCollection();
        }

        private void UpdateMenuItemsCollection()
        {
            // ToList copies the groups, so the bound collection stays the same until the next
            // rebuild raises MenuItems again.
            MenuItems = _moreMenuModel.MenuItems.ToList();
            RaisePropertyChanged(nameof(MenuItems));
        }
    }
}
