/*
 * Declares the user pool flows: sign-up with its confirmation code and a resend, sign-in by email
 * and password or by a federated code, and a forgotten password with its confirmation. It also
 * covers refreshing a session and changing a password from a current session. All but the resend
 * return an AwsAuthenticationResponse.
 */
using System.Threading.Tasks;

namespace PrivoDex.Core.Services
{
    public interface IAwsCognitoIdentityService
    {
        Task<AwsAuthenticationResponse> ConfirmForgotPasswordAsync(string email, string confirmationCode, string newPassword);

        Task<AwsAuthenticationResponse> ConfirmSignUpAsync(string email, string confirmationCode);

        Task<AwsAuthenticationResponse> FederatedSignInAsync(string code);

        Task<AwsAuthenticationResponse> ForgotPasswordAsync(string email);

        Task<AwsAuthenticationResponse> RefreshSession(IAwsAuthenticationSession currentSession);

        Task ResendConfirmationCode(string email);

        Task<AwsAuthenticationResponse> ChangePassword(IAwsAuthenticationSession currentSession, string oldPassword, string newPassword);

        Task<AwsAuthenticationResponse> SignInAsync(string email, string password);

        Task<AwsAuthenticationResponse> SignUpAsync(string fullName, string email, string phoneNumber, string password);
    }
}
