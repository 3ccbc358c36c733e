/*
 * Minimal user identity for display: id, full name and image link.
 */
using System;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class AppUserDTO
    {
        public Guid UserId { get; set; }
        public string FullName { get; set; }
        public string ImageUrl { get; set; }
    }
}
