/*
 * Full user profile: ids, name, email, description, image links, password-change and admin flags,
 * post and follow counts, whether the viewer follows them, and deletion and loyalty card staff
 * flags.
 */
using System;
using System.Collections.Generic;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class UserDTO
    {
        public Guid Id { get; set; }
        public Guid AccountId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Description { get; set; }
        public IList<string> ImageUrl { get; set; }
        public bool AllowPasswordChange { get; set; }
        public bool IsAdmin { get; set; }
        public int PostCount { get; set; }
        public int FollowerCount { get; set; }
        public int FollowingCount { get; set; }
        public bool FollowedByMe { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsLoyaltyCardStaff { get; set; }
    }
}
