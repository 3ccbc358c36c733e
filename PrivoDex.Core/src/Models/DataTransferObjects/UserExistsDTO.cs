/*
 * Whether a user exists and whether their email and phone are verified.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class UserExistsDTO
    {
        public bool UserExists { get; set; }
        public bool EmailVerified { get; set; }
        public bool PhoneVerified { get; set; }
    }
}
