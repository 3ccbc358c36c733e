/*
 * Reads app-level data from the unauthenticated API: accounts, channels and the channel feed built
 * from content pages. Each method waits for the service outside its try, builds a URL with the
 * UniApp URL builder, GETs a DTO list and translates it into value objects. Any failure after the
 * wait, including a null response or a translation error, yields null instead of throwing.
 */
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Channel = PrivoDex.Core.Models.ValueObjects.Channel;
using ContentPage = PrivoDex.Core.Models.ValueObjects.ContentPage;
using Account = PrivoDex.Core.Models.ValueObjects.Account;
using PrivoDex.Core.Models.Translators;
using PrivoDex.Core.Models.DataTransferObjects;

namespace PrivoDex.Core.Services
{
    public class UniAppService : IUniAppService
    {
          readonly ApiLib.Services.ICoreWebService _openAccessWebService;
          readonly UniAppApiUrlBuilder _UniAppApiUrlBuilder;

        public UniAppService(ICoreWebServiceFactory coreWebServiceFactory)
        {
            // The 1000 is seconds, which gives these requests a far longer limit than the 30
            // second default.
            _openAccessWebService = coreWebServiceFactory.CreateOpenAccessService(this, 1000);
            _UniAppApiUrlBuilder = new UniAppApiUrlBuilder(_openAccessWebService.ApiBaseUrl);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<IAccount>> GetAccounts(CancellationToken cancellationToken)
        {
            await _openAccessWebService.WaitForServiceReady();

            try
            {
                var url = _UniAppApiUrlBuilder.Start()
                                              .WithAccounts()
                                              .ToString();

                var response = await _openAccessWebService.Get<IEnumerable<AccountDTO>>(url, cancellationToken);

                // ToList runs the translation inside the try, so translation errors are caught
                // here rather than surfacing later when the caller enumerates.
                return response.Select(AccountTranslator.Translate).ToList();
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <inheritdoc />
        public async Task<List<Channel>> GetUniAppChannels(string pushNotificationChannelId, CancellationToken cancellationToken)
        {
            await _openAccessWebService.WaitForServiceReady();

            try
            {
                // The push channel id is added to the URL as given.
                var url = _UniAppApiUrlBuilder.Start()
                                              .WithUniAppChannels()
                                              .WithPushNotificationChannelParam(pushNotificationChannelId)
                                              .ToString();

                var response = await _openAccessWebService.Get<List<ChannelDTO>>(url, cancellationToken);

                // Each ChannelDTO can translate to several Channel objects, and SelectMany
                // flattens them into one list.
                return response.SelectMany(dto => ChannelDTOTranslator.Translate(dto, true)).ToList();
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <inheritdoc />
        public async Task<ChannelFeedSearchResult> GetUniAppChannelFeedItems(List<Channel> channels, CancellationToken cancellationToken)
        {
            await _openAccessWebService.WaitForServiceReady();

            try
            {
                var url = _UniAppApiUrlBuilder.Start()
                                              .WithUniAppContentPages()
                                              .ToString();

                var contentPageDTOs = await _openAccessWebService.Get<List<ContentPageDTO>>(url, cancellationToken);

                // The feed is built from all of the app's content pages together with the caller's
                // channel list; the extension method decides how pages and channels are matched.
                return contentPageDTOs.TranslateChannelFeedSearchResult(channels);
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
