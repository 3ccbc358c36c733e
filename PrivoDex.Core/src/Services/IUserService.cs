using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Services
{
    public interface IUserService
    {
        // Constructs and sends the request to the server then updates local values
        Task<User> GetCurrentUser();
        // Constructs and sends the update user request and local edit operations
        Task<bool> UpdateUser(User user);
        // Constructs and sends the update user request and updates local edit operations
        Task<bool> UpdateCurrentUserNameAndDescription(string name, string description);
        // Constructs and posts the image to the server and updates local edit operations
        Task<bool> UpdateCurrentUserProfilePicture(string filePath);
        // Gets users from local source then executes the request to get Users from the server. If any fail, returns empty list
        Task<IList<User>> GetUsers(CancellationToken cancellationToken);
        // Gets users from local source then executes the request to get Users from the server. If any fail, returns empty list
        Task<IList<User>> GetUsers(bool isHighPriority, CancellationToken cancellationToken);
        // Tries to get a user from the local database and then from the server.  If it is not available or fails - throws an exception
        Task<User> GetUser(Guid userId, CancellationToken cancellationToken);
        // Tries to get an open access user from the local database and then from the server. If it is not available or fails - throws an exception
        Task<User> GetOpenAccessUser(Guid userId, CancellationToken cancellationToken);
        // Follows a user from the local database and then server.  If it is not available or fails - throws an exception
        Task<User> FollowUser(Guid userId, CancellationToken cancellationToken);
        // Unfollows a user from the local database and then server.  If it is not available or fails - throws an exception
        Task<User> UnfollowUser(Guid userId, CancellationToken cancellationToken);
        // Blocks a user from the local database then from the server
        Task<bool> BlockUser(User user, CancellationToken cancellationToken);
        // Delets a user from the local data store and then from the server
        Task<bool> DeleteUser(Guid userId, CancellationToken cancellationToken);
        // Executes the check confirmed user exists request
        Task<UserExists> CheckConfirmedUserExists(string email, CancellationToken cancellationToken);
        // Checks to see if the user is authenticated
        Task<bool> Authenticate();
        // Signs a user out of Lordalix trough the API - but does not reset that state of the app
        void SignOut();
    }
}
