/*
 * Wraps the admin channel endpoints: it creates, updates, deletes and lists channels, and reads
 * and writes a channel's permissions, all through one secure web service made by the factory. Each
 * method first awaits WaitForServiceReady outside its try block, so a failure there reaches the
 * caller. It then builds the target URL with the path builder rooted at that service's ApiBaseUrl,
 * sends the request and maps DTOs to domain objects through the translators. Any exception inside
 * the try is swallowed. Object-returning methods then yield null and boolean ones yield false, so
 * callers must check for these values rather than catch exceptions.
 */
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.Translators;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Services
{
    public class AdminChannelFeedService : IAdminChannelFeedService
    {
        /// <summary>
        /// Every request in this class goes through this one secure service.
        /// </summary>
        readonly ICoreWebService _secureService;
        readonly AdminCoreApiServiceUrlBuilder _securePathBuilder;

        public AdminChannelFeedService(
            ICoreWebServiceFactory coreWebServiceFactory)
        {
            // Each instance creates its own secure service. The path builder is seeded with that
            // service's ApiBaseUrl, so every target URL points at the same host the requests are
            // sent to.
            _secureService = coreWebServiceFactory.CreateSecureService(this, 30);
            _securePathBuilder = new AdminCoreApiServiceUrlBuilder(_secureService.ApiBaseUrl);
        }

        /// <summary>
        /// POSTs a new channel to the channels collection. New channels are always created with
        /// IsPublic set to true, and IsSecure and HyperlinkUrl are left unset.
        /// </summary>
        public async Task<AdminChannel> CreateChannel(
            Guid? parentChannelId, 
            Guid? channelIconSourceId,
            string channelName,
            int channelOrderIndex,
            CancellationToken cancellationToken)
        {
            await _secureService.WaitForServiceReady();

            try
            {
                var saveChannelDto = new AdminSaveChannelDTO
                {
                    IconSourceId = channelIconSourceId,
                    Name = channelName,
                    ParentChannelId = parentChannelId,
                    IsPublic = true,
                    OrderIndex = channelOrderIndex
                };

                string target = _securePathBuilder
                                            .Start()
                                            .Channels()
                                            .ToString();

                // The server replies with the saved channel as an AdminChannelDTO, which is
                // translated below.
                var result = await _secureService.Post<AdminSaveChannelDTO, AdminChannelDTO>(target, saveChannelDto, cancellationToken);

                // The translator returns a sequence for one DTO. The parent id is passed in, and
                // only the first translated channel is returned, or null when the sequence is
                // empty.
                return AdminChannelDTOTranslator.Translate(result, parentChannelId)
                    .FirstOrDefault();
            }
            catch (Exception)
            {
                //
                // Just catch an return null
                //
                return null;
            }
        }

        /// <summary>
        /// PUTs to the channel's own URL, addressed by channel.Id. Unlike CreateChannel, it copies
        /// every editable field, including IsSecure and HyperlinkUrl, from the given channel.
        /// </summary>
        public async Task<AdminChannel> UpdateChannel(AdminChannel channel, CancellationToken cancellationToken)
        {
            await _secureService.WaitForServiceReady();

            try
            {
                var saveChannelDto = new AdminSaveChannelDTO
                {
                    IconSourceId = channel.IconSourceId,
                    IsPublic = channel.IsPublic,
                    IsSecure = channel.IsSecure,
                    Name = channel.Name,
                    OrderIndex = channel.OrderIndex,
                    ParentChannelId = channel.ParentChannelId,
                    HyperlinkUrl = channel.HyperlinkUrl
                };

                string target = _securePathBuilder
                                            .Start()
                                            .Channel(channel.Id)
                                            .ToString();

                // The translated reply is a new object built from the server's response. The
                // AdminChannel passed in is not modified.
                var result = await _secureService.Put<AdminSaveChannelDTO, AdminChannelDTO>(target, saveChannelDto, cancellationToken);

                return AdminChannelDTOTranslator.Translate(result, channel.ParentChannelId)
                    .FirstOrDefault();
            }
            catch (Exception)
            {
                //
                // Just catch an return null
                //
                return null;
            }
        }

        /// <summary>
        /// Returns true once the DELETE completes without throwing. Any exception, including
        /// cancellation, gives false.
        /// </summary>
        public async Task<bool> DeleteChannel(AdminChannel channel, CancellationToken cancellationToken)
        {
            await _secureService.WaitForServiceReady();

            try
            {
                string target = _securePathBuilder
                                            .Start()
                                            .Channel(channel.Id)
                                            .ToString();

                await _secureService.Delete(target, cancellationToken);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// GETs the whole channel collection. If the response is null, SelectMany throws inside the
        /// try, and the method returns null.
        /// </summary>
        public async Task<IEnumerable<AdminChannel>> GetAllChannels(CancellationToken cancellationToken)
        {
            await _secureService.WaitForServiceReady();

            try
            {
                string target = _securePathBuilder
                                            .Start()
                                            .Channels()
                                            .ToString();

                var channelDtos = await _secureService.Get<IEnumerable<AdminChannelDTO>>(target, cancellationToken);

                // Each DTO may expand into several channels, which are flattened into one
                // sequence. SelectMany is deferred, so translation runs when the caller enumerates
                // the result, after this method has returned.
                return channelDtos.SelectMany(dto => AdminChannelDTOTranslator.Translate(dto));
            }
            catch (Exception)
            {
                //
                // Just catch an return null
                //
                return null;
            }
        }

        /// <summary>
        /// GETs the permission DTOs of one channel. The translator is given the users and the
        /// channel so that it can build AdminChannelPermission objects from them.
        /// </summary>
        public async Task<IEnumerable<AdminChannelPermission>> GetChannelPermissions(AdminChannel channel, IEnumerable<User> users, CancellationToken cancellationToken)
        {
            await _secureService.WaitForServiceReady();

            try
            {
                string target = _securePathBuilder
                                            .Start()
                                            .ChannelPermissions(channel.Id)
                                            .ToString();

                var permissionDtos = await _secureService.Get<IEnumerable<AdminChannelPermissionDTO>>(target, cancellationToken);

                return AdminChannelPermissionDTOTranslator.Translate(permissionDtos, users, channel);
            }
            catch (Exception)
            {
                //
                // Just catch an return null
                //
                return null;
            }
        }

        /// <summary>
        /// The permissions are translated back to DTOs inside the try, so a translator failure also
        /// yields false. They are then POSTed to the channel's permissions URL, and the method
        /// returns true once the POST completes.
        /// </summary>
        public async Task<bool> UpdateChannelPermissions(AdminChannel channel, IEnumerable<AdminChannelPermission> permissions, CancellationToken cancellationToken)
        {
            await _secureService.WaitForServiceReady();

            try
            {
                var dtos = AdminChannelPermissionDTOTranslator.TranslateBack(permissions);

                string target = _securePathBuilder
                                            .Start()
                                            .ChannelPermissions(channel.Id)
                                            .ToString();

                await _secureService.Post(target, dtos, cancellationToken);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
