/*
 * Message carrying the current user's existing password together with the new one, both as plain
 * strings, for a password change.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class ChangeCurrentUserPasswordMessage
    {
        public ChangeCurrentUserPasswordMessage(string currentPassword, string newPassword)
        {
            CurrentPassword = currentPassword;
            NewPassword = newPassword;
        }
        public string CurrentPassword { get; }
        public string NewPassword { get; }
    }
}
