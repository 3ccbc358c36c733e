/*
 * Represents one of two sign-up steps, and the Action field says which one. The constructor is
 * private, so instances come only from the two factory methods, and each of them fills only the
 * fields its step uses and leaves the rest null.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public class AwsSignUpMessage
    {
        public static AwsSignUpMessage GetCreateAccountMessage(string fullName, string email, string phoneNumber, string password) =>
            new AwsSignUpMessage(fullName, email, phoneNumber, password, null, AwsSignUpAction.CreateAccount);

        /// <summary>
        /// Confirmation needs just the email and code, so name, phone and password are null here.
        /// </summary>
        public static AwsSignUpMessage GetConfirmAccountMessage(string email, string confirmationCode) =>
            new AwsSignUpMessage(null, email, null, null, confirmationCode, AwsSignUpAction.ConfirmAccount);

        public string FullName { get; }
        public string Email { get; }
        public string PhoneNumber { get; }
        public string Password { get; }
        public string ConfirmationCode { get; }
        public AwsSignUpAction Action { get; }

        AwsSignUpMessage(string fullName, string email, string phoneNumber, string password, string confirmationCode, AwsSignUpAction action)
        {
            FullName = fullName;
            Email = email;
            PhoneNumber = phoneNumber;
            Password = password;
            ConfirmationCode = confirmationCode;
            Action = action;
        }
    }
}
