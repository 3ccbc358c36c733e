/*
 * Lets the user pick a stock image and returns it as the navigation result. The image groups come
 * from the stock images model at construction, and Prepare stores the root view model that
 * DismissViewCommand closes. Selecting an image closes this view with that image as the result.
 * Done closes it with null, and Dismiss closes the root view model instead of this one.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public class StockImagesViewModel : MvxViewModel<StockImagesViewModelParameter, StockImage>
    {
        private readonly IMvxNavigationService _navigationService;
        private StockImagesViewModelParameter _viewModelParameter;

        public StockImagesViewModel(IMessageBroker messageBroker,
            IStockImagesModel stockImagesModel,
            IMvxNavigationService navigationService)
        {
            StockImagesCollections = stockImagesModel.StockImagesCollections;
            _navigationService = navigationService;
        }

        public MvxObservableCollection<ItemsGroup> StockImagesCollections { get; }

        /// <summary>
        /// Throws a NullReferenceException if read before Prepare, because the parameter is set
        /// only there.
        /// </summary>
        public IMvxViewModel RootViewModel => _viewModelParameter.RootViewModel;

        public override void Prepare(StockImagesViewModelParameter parameter)
        {
            _viewModelParameter = parameter;
        }

        public ICommand DoneCommand => new MvxAsyncCommand(DoneCommand_Handler);

        public IMvxCommand SelectStockImageCommand => new MvxAsyncCommand<StockImage>(
            async (StockImage stockImage) =>
            {
                // The chosen image becomes the result of the navigation that opened this view.
                await _navigationService.Close(this, stockImage);
            });

        public ICommand DismissViewCommand => new MvxAsyncCommand(DismissViewCommand_Handler);

        #region Command Handlers

        private Task DoneCommand_Handler()
        {
            // Completes the navigation with null, unlike the image that SelectStockImageCommand
            // passes.
            return _navigationService.Close(this, null);
        }

        private Task<bool> DismissViewCommand_Handler()
        {
            return _navigationService.Close(_viewModelParameter.RootViewModel);
        }

        #endregion
    }

    public class StockImagesViewModelParameter
    {
        public StockImagesViewModelParameter(IMvxViewModel rootViewModel)
        {
            RootViewModel = rootViewModel;
        }

        public IMvxViewModel RootViewModel { get; }
    }
}
