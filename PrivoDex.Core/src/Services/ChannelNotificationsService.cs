/*
 * Manages this device's push-notification opt-out for one channel through the open-access web
 * service. Both public methods first wait for the service and need the push channel id from the
 * push service. They then build the same opt-out URL from the channel id and that push id. They
 * differ only in HTTP verb: DELETE removes the opt-out, which opts the device in, and POST creates
 * it, which opts the device out. Each returns true when the request completes and false otherwise.
 */
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using System;
using System.Threading;
using System.Threading.Tasks;
using Channel = PrivoDex.Core.Models.ValueObjects.Channel;

namespace PrivoDex.Core.Services
{
    public class ChannelNotificationsService : IChannelNotificationsService
    {
         readonly IPushNotificationService _pushNotificationService;
         readonly ICoreWebService _openAccessService;
               readonly CoreApiServiceUrlBuilder _openAccessBuilder;

        public ChannelNotificationsService(ICoreWebServiceFactory coreWebServiceFactory, IPushNotificationService pushNotificationService)
        {
            _pushNotificationService = pushNotificationService;
            _openAccessService = coreWebServiceFactory.CreateOpenAccessService(this);
            // The URL builder is rooted at the open-access service's own base URL, so the URLs it
            // builds match the service that sends them.
            _openAccessBuilder = new CoreApiServiceUrlBuilder(_openAccessService.ApiBaseUrl);
        }

        public async Task<bool> OptInForChannelPushNotifications(Channel channel, CancellationToken cancellationToken)
        {
            // Waiting happens before the try, so a failure while waiting reaches the caller
            // instead of becoming false.
            await _openAccessService.WaitForServiceReady();

            // With no push channel id there is no opt-out entry to address, so the method returns
            // false without sending a request.
            if (string.IsNullOrEmpty(_pushNotificationService.ChannelId))
                return false;

            try
            {
                var url = _openAccessBuilder.Start()
                               .WithChannel(channel.Id)
                               .WithPushNotificationOptOut(_pushNotificationService.ChannelId)
                               .ToString();
                               
                // Any exception from building or sending the request, including cancellation, is
                // swallowed and reported as false.
                await _openAccessService.Delete(url, cancellationToken);

                return true;
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> OptOutForChannelPushNotifications(Channel channel, CancellationToken cancellationToken)
        {
            await _openAccessService.WaitForServiceReady();

            if (string.IsNullOrEmpty(_pushNotificationService.ChannelId))
                return false;

            try
            {
                var url = _openAccessBuilder.Start()
                                .WithChannel(channel.Id)
                                .WithPushNotificationOptOut(_pushNotificationService.ChannelId)
                                .ToString();
                
                // Same URL as in the opt-in method; POST creates the opt-out entry that the opt-in
                // DELETE removes.
                await _openAccessService.Post(url, cancellationToken);

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
