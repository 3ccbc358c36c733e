/*
 * Wraps the core web API's user endpoints: profile reads and edits, user lists and lookups,
 * following, blocking and deleting users, and an email existence check. The factory supplies two
 * services, a secure one and an open access one, and each is paired with a URL builder on its own
 * base URL. Each request method except Authenticate, SignOut and a high-priority user list first
 * awaits WaitForServiceReady outside its try block, so a failure there reaches the caller.
 * Failures of the request itself are caught and turned into null, false or an all-false
 * UserExists.
 */
using PrivoDex.Core.Annotations;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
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
    /*
     * Requests (secure base unless noted):
     *   GET    /users/myprofile            -> { data: UserDTO }      current user
     *   PUT    /users/myprofile            <- UpdateUserDetailsDTO   own name/description, or own picture
     *                                                                (fileSourceModel); null fields are left as they are
     *   PUT    /users/{id}                 <- UpdateUserDetailsDTO   admin flag of another user
     *   GET    /users                      -> { data: UserDTO[] }
     *   GET    /users/{id}                 -> { data: UserDTO }      also on the open base
     *   POST   /users/{id}/follow          -> { data: UserDTO }      DELETE unfollows
     *   POST   /users/{id}/block
     *   DELETE /users/{id}
     *   GET    /users/{email}/exists       -> { data: UserExistsDTO } open base
     */
    [UsedImplicitly]
    internal class UserService : IUserService
    {
        /// <summary>
        /// Used by every method except GetOpenAccessUser and CheckConfirmedUserExists, which use
        /// _openAccessService.
        /// </summary>
        private readonly ISecureCoreWebService _service;
        private readonly ICoreWebService _openAccessService;

        /// <summary>
        /// Each builder is tied to one service's base URL, so a URL must be built with the builder
        /// that matches the service sending it.
        /// </summary>
        private readonly CoreApiServiceUrlBuilder _builder;
        private readonly CoreApiServiceUrlBuilder _openAccessBuilder;

        /// <summary>
        /// The services are created before the builders because each builder reads its service's
        /// ApiBaseUrl; this service passes itself to the factory for both.
        /// </summary>
        public UserService(ICoreWebServiceFactory coreWebServiceFactory)
        {
            _service = coreWebServiceFactory.CreateSecureService(this);
            _openAccessService = coreWebServiceFactory.CreateOpenAccessService(this);
            _builder = new CoreApiServiceUrlBuilder(_service.ApiBaseUrl);
            _openAccessBuilder = new CoreApiServiceUrlBuilder(_openAccessService.ApiBaseUrl);
        }

        /// <summary>
        /// Reads the signed-in user's profile; any failure in the request or the translation gives
        /// null, and this call takes no cancellation token.
        /// </summary>
        public async Task<User> GetCurrentUser()
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder.Start()
                                  .GetUsers()
                                  .GetMyProfile()
                                  .ToString();

                return UserDTOTranslator.Translate(await _service.Get<UserDTO>(url));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the given user's name, description and admin flag to PUT /users/{id}. Returns true
        /// once the PUT completes and false on any exception, including a null user, since user.Id
        /// is read inside the try.
        /// </summary>
        public async Task<bool> UpdateUser(User user)
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder.Start()
                                  .WithUser(user.Id)
                                  .ToString();

                await _service.Put(url, new UpdateUserDetailsDTO
                {
                    UserName = user.Name,
                    Description = user.Description,
                    IsAdmin = user.IsAdmin
                });

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only name and description are set on the DTO; the picture and admin flag are left unset.
        /// </summary>
        public async Task<bool> UpdateCurrentUserNameAndDescription(string name, string description)
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder.Start()
                                  .GetUsers()
                                  .GetMyProfile()
                                  .ToString();

                await _service.Put(url, new UpdateUserDetailsDTO
                {
                    UserName = name,
                    Description = description
                });

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Works in two steps: it uploads the file, then points the profile at it through PUT
        /// myprofile with only FileSourceModel set.
        /// </summary>
        public async Task<bool> UpdateCurrentUserProfilePicture(string filePath)
        {
            await _service.WaitForServiceReady();

            try
            {
                // The as cast yields null when the upload returns anything other than a
                // FileUploadData; in that case false is returned and no PUT is sent.
                var fileUploadData = await _service.UploadFile(filePath) as FileUploadData;
                if (fileUploadData == null)
                {
                    return false;
                }

                var url = _builder.Start()
                                  .GetUsers()
                                  .GetMyProfile()
                                  .ToString();

                // If this PUT throws, the result is false even though the upload above has already
                // finished.
                await _service.Put(url, new UpdateUserDetailsDTO
                {
                    FileSourceModel = fileUploadData
                });

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Normal priority delegates with isHighPriority false, so it waits for the service to be
        /// ready.
        /// </summary>
        public Task<IList<User>> GetUsers(CancellationToken cancellationToken)
        {
            return GetUsers(false, cancellationToken);
        }

        public async Task<IList<User>> GetUsers(bool isHighPriority, CancellationToken cancellationToken)
        {
            // A high-priority call skips the readiness wait; for example, GetUsers(true, token)
            // goes straight to GET /users.
            if (!isHighPriority)
            {
                await _service.WaitForServiceReady();
            }

            try
            {
                var url = _builder.Start()
                                  .GetUsers()
                                  .ToString();

                // Each UserDTO is translated in order into a new list; any failure gives null, not
                // an empty list.
                return (await _service.Get<List<UserDTO>>(url, cancellationToken))
                    .Select(UserDTOTranslator.Translate)
                    .ToList();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Both lookups share the static helper below and differ only in the service and builder
        /// pair passed in.
        /// </summary>
        public Task<User> GetUser(Guid userId, CancellationToken cancellationToken)
        {
            return GetUser(_service, _builder, userId, cancellationToken);
        }

        public Task<User> GetOpenAccessUser(Guid userId, CancellationToken cancellationToken)
        {
            return GetUser(_openAccessService, _openAccessBuilder, userId, cancellationToken);
        }

        /// <summary>
        /// Sends POST /users/{id}/follow; the server's reply is translated into the returned User,
        /// or null on failure.
        /// </summary>
        public async Task<User> FollowUser(Guid userId, CancellationToken cancellationToken)
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder.Start()
                                  .WithUser(userId)
                                  .GetFollow()
                                  .ToString();

                return UserDTOTranslator.Translate(await _service.Post<UserDTO>(url, cancellationToken));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sends DELETE to the same URL as FollowUser, which unfollows; returns null on failure.
        /// </summary>
        public async Task<User> UnfollowUser(Guid userId, CancellationToken cancellationToken)
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder.Start()
                                  .WithUser(userId)
                                  .GetFollow()
                                  .ToString();

                return UserDTOTranslator.Translate(await _service.Delete<UserDTO>(url, cancellationToken));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Only the user's Id is used; returns true once the POST completes and false on any
        /// exception, including a null user.
        /// </summary>
        public async Task<bool> BlockUser(User user, CancellationToken cancellationToken)
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder.Start()
                                  .BlockUser(user.Id)
                                  .ToString();

                await _service.Post(url, cancellationToken);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends DELETE /users/{id}; returns true once it completes and false on any exception.
        /// </summary>
        public async Task<bool> DeleteUser(Guid userId, CancellationToken cancellationToken)
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder.Start()
                                  .WithUser(userId)
                                  .ToString();

                await _service.Delete(url, cancellationToken);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on the open access service and builder; the reply's three flags map in order to
        /// exists, email verified and phone verified.
        /// </summary>
        public async Task<UserExists> CheckConfirmedUserExists(string email, CancellationToken cancellationToken)
        {
            await _openAccessService.WaitForServiceReady();

            try
            {
                var url = _openAccessBuilder.Start()
                                            .CheckConfirmedUserExists(email)
                                            .ToString();

                // A null reply makes the next line throw, and the catch turns that into the
                // all-false result.
                var dto = await _openAccessService.Get<UserExistsDTO>(url, cancellationToken);

                return new UserExists(dto.UserExists, dto.EmailVerified, dto.PhoneVerified);
            }
            catch
            {
                // The sign-in wizard reads the result without a null check.
                return new UserExists(false, false, false);
            }
        }

        /// <summary>
        /// Only the secure service authenticates or signs out; the open access service is left as
        /// it is.
        /// </summary>
        public Task<bool> Authenticate()
        {
            return _service.Authenticate();
        }

        public void SignOut()
        {
            _service.SignOut();
        }

        /// <summary>
        /// Static, so it uses only the service and builder handed in; it sends GET /users/{id} and
        /// gives null on any failure after the readiness wait.
        /// </summary>
        private static async Task<User> GetUser(ICoreWebService service, CoreApiServiceUrlBuilder builder, Guid userId, CancellationToken cancellationToken)
        {
            await service.WaitForServiceReady();

            try
            {
                var url = builder.Start()
                                 .WithUser(userId)
                                 .ToString();

                return UserDTOTranslator.Translate(await service.Get<UserDTO>(url, cancellationToken));
            }
            catch
            {
                return null;
            }
        }
    }
}
