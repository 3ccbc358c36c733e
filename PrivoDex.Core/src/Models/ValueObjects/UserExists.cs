/*
 * Holds the result of a user existence check, together with whether the user's email and phone are
 * verified. All three flags stay settable after construction.
 */
namespace PrivoDex.Core.Models.ValueObjects
{
    public class UserExists
    {
        public UserExists(bool userExists, bool emailVerified, bool phoneVerified)
        {
            UserDoesExist = userExists;
            EmailVerified = emailVerified;
            PhoneVerified = phoneVerified;
        }

        public bool UserDoesExist { get; set; }
        public bool EmailVerified { get; set; }
        public bool PhoneVerified { get; set; }
    }
}
