/*
 * Keeps the stock image model in step with the service. The constructor subscribes to
 * RefreshStockImagesMessage, and each message triggers a fetch whose result is passed to
 * ReplaceWith on the model's collection.
 */
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Services;

namespace PrivoDex.Core.Controllers
{
    public class StockImagesController
    {
        private readonly IStockImagesService _stockImagesService;
        private readonly IStockImagesModel _stockImagesModel;

        public StockImagesController(IMessageBroker messageBroker, IStockImagesModel stockImagesModel, IStockImagesService stockImagesService)
        {
            _stockImagesService = stockImagesService;
            _stockImagesModel = stockImagesModel;
            // This subscription is the controller's only entry point, so refresh messages have an
            // effect only after an instance has been constructed.
            messageBroker.Subscribe<RefreshStockImagesMessage>(RefreshStockImagesMessageHandler);
        }

        private async void RefreshStockImagesMessageHandler(RefreshStockImagesMessage message)
        {
            var stockImages = await _stockImagesService.GetStockImages();
            // The model changes only after the fetch completes. Because the handler is async void,
            // whoever sends the message does not wait for the update.
            _stockImagesModel.StockImagesCollections.ReplaceWith(stockImages);
        }
    }
}
