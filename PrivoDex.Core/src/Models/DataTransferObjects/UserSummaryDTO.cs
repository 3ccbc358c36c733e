/*
 * Short user record with id, email, name and image link, used for audit and availability entries.
 */
using System;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class UserSummaryDTO
    {
        public Guid Id { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
    }
}
