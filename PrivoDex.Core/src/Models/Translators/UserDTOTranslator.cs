/*
 * Maps a UserDTO onto a User value object, copying profile, permission and follow fields one to
 * one. ProfilePictureUrl takes the first entry of ImageUrl, or the default value when it is empty;
 * a null ImageUrl makes ElementAtOrDefault throw ArgumentNullException.
 */
using System.Linq;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models.Translators
{
    public static class UserDTOTranslator
    {
        public static User Translate(UserDTO userDto)
        {
            return new User(userDto.Id, userDto.AccountId)
            {
                Name = userDto.Name,
                Email = userDto.Email,
                Description = userDto.Description,
                ProfilePictureUrl = userDto.ImageUrl.ElementAtOrDefault(0),
                AllowPasswordChange = userDto.AllowPasswordChange,
                IsAdmin = userDto.IsAdmin,
                FollowerCount = userDto.FollowerCount,
                FollowingCount = userDto.FollowingCount,
                PostCount = userDto.PostCount,
                IsFollowedByMe = userDto.FollowedByMe,
                IsDeleted = userDto.IsDeleted,
                IsLoyaltyCardStaff = userDto.IsLoyaltyCardStaff
            };
        }
    }
}
