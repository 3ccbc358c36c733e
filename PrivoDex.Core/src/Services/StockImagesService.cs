/*
 * Fetches stock image collections through the authenticated web service and translates them into
 * item groups. Waiting for the service happens outside the try, so only failures after it become a
 * null result.
 */
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.Translators;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrivoDex.Core.Services
{
    class StockImagesService : IStockImagesService
    {
        readonly ISecureCoreWebService _service;
        readonly CoreApiServiceUrlBuilder _urlBuilder;

        public StockImagesService(ICoreWebServiceFactory coreWebServiceFactory)
        {
            _service = coreWebServiceFactory.CreateSecureService(this);
            _urlBuilder = new CoreApiServiceUrlBuilder(_service.ApiBaseUrl);
        }

        public async Task<IEnumerable<ItemsGroup>> GetStockImages()
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _urlBuilder.Start()
                                     .GetStockImages()
                                     .ToString();
                // No cancellation token is passed, and the method itself takes none.
                var dtos = await _service.Get<IList<StockImagesCollectionDTO>>(url);

                // Translation runs inside the try, so a translation error also yields null.
                return StockImagesCollectionDTOTranslator.Translate(dtos);

            }
            catch
            {
                return null;
            }
        }
    }
}
