/*
 * Handles Cognito user-pool authentication on Android: SRP password sign-in, OAuth code exchange,
 * sign-up and confirmation, password reset and change, session refresh, and turning a session into
 * identity-pool AWS credentials. Each call builds a fresh CognitoUser through GetCognitoUser. All
 * of these users share one provider client, which the CognitoIdentityProviderClient property
 * caches per region. Settings are read from remote config each time through Config. Most methods
 * turn failures into an AwsAuthenticationResponse status instead of throwing; unexpected
 * exceptions are also passed to TrackHandledException and logged at debug level.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Extensions.CognitoAuthentication;
using Amazon.Runtime;
using AmazonCognitoIdentityProviderClient = Amazon.CognitoIdentityProvider.AmazonCognitoIdentityProviderClient;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using MvvmCross;
using Newtonsoft.Json.Linq;
using Xamarin.Android.Net;

namespace PrivoDex.Droid.Services
{
	public class AwsCognitoIdentityService : AwsCognitoIdentityServiceBase
    {
		/// <summary>
		/// Resolved from the MvvmCross container when the class is first used, so an ILogManager
		/// must be registered before then.
		/// </summary>
		private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

		/// <summary>
		/// Guards the cached client and its region together, so one thread can't read them while
		/// another is rebuilding them.
		/// </summary>
		private readonly object _cognitoIdentityProviderClientLock = new object();
		private AmazonCognitoIdentityProviderClient _cognitoIdentityProviderClient;
		private string _cognitoIdentityProviderClientRegion;

		/// <summary>
		/// Returns the cached client while Config.Region still matches the region it was built for.
		/// For example, a client built for us-east-1 is replaced by a new eu-west-1 client on the
		/// first read after the remote config switches to eu-west-1.
		/// </summary>
		private AmazonCognitoIdentityProviderClient CognitoIdentityProviderClient
		{
			get
			{
				lock (_cognitoIdentityProviderClientLock)
				{
					var region = Config.Region;
					if (_cognitoIdentityProviderClient != null && _cognitoIdentityProviderClientRegion == region)
					{
						return _cognitoIdentityProviderClient;
					}

					// Anonymous credentials send unsigned requests; the user-pool operations here
					// identify the app by client id and the user by password or tokens.
					var anonymousCredentials = new Amazon.Runtime.AnonymousAWSCredentials();
					var providerClientConfig = new AmazonCognitoIdentityProviderConfig
					{
						RegionEndpoint = RegionEndpoint.GetBySystemName(region),
						HttpClientFactory = new AndroidClientFactory()
					};

					_cognitoIdentityProviderClientRegion = region;
					_cognitoIdentityProviderClient = new AmazonCognitoIdentityProviderClient(anonymousCredentials, providerClientConfig);
					return _cognitoIdentityProviderClient;
				}
			}
		}

		/// <summary>
		/// Read again on each access, so values follow the current remote config rather than those
		/// present at construction.
		/// </summary>
		private PrivoDex.Core.ApiLib.Services.IAwsCognitoIdentityServiceConfig Config => AppConfigManager.Current.RemoteConfig.AwsCognitoIdentity;

		public AwsCognitoIdentityService()
        {
        }

		/// <summary>
		/// Returns tokens only when SRP auth yields an AuthenticationResult. A response without
		/// one, as when Cognito asks for a further challenge, becomes GeneralError.
		/// </summary>
		public override async Task<AwsAuthenticationResponse> SignInAsync(string email, string password)
		{
			// Built before the try, so an exception while creating the user or client reaches the
			// caller instead of becoming a status.
			var cognitoUser = GetCognitoUser(email);

			try
			{
				// Authenticate and obtain an access token
				var authResult = await cognitoUser.StartWithSrpAuthAsync(new InitiateSrpAuthRequest()
				{
					Password = password
				}).ConfigureAwait(false);

				if (authResult.AuthenticationResult != null)
				{
					var authenticationResult = authResult.AuthenticationResult;
					return new AwsAuthenticationResponse(
						authenticationResult.AccessToken,
						authenticationResult.IdToken,
						authenticationResult.RefreshToken,
						authenticationResult.TokenType,
						authenticationResult.ExpiresIn,
						AwsAuthenticaitonStatus.Success);
				}

				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.GeneralError);
			}
			catch (PasswordResetRequiredException)
			{
				// Not logged or tracked, unlike the generic case below.
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.PasswordResetRequired);
			}
			catch (NotAuthorizedException e)
			{
				Logger.Debug(e.Message);
				// A wrong password and an unknown user give the same status, so the caller can't
				// tell them apart; neither case is tracked.
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.IncorrectUsernameOrPassword);
			}
			catch (UserNotFoundException e)
			{
				Logger.Debug(e.Message);
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.IncorrectUsernameOrPassword);
			}
			catch (Exception e)
			{
				TrackHandledException(e);
				Logger.Debug(e.Message);
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.GeneralError);
			}
		}

		public override async Task<AwsAuthenticationResponse> FederatedSignInAsync(string code)
		{
			// Exchanges an OAuth authorization code at the hosted domain's token endpoint as a
			// form-encoded POST whose body joins the grant type, client id, redirect URI and code.
			var tokenUrl = Config.AppDomain + "/oauth2/token";
			var tokenHeaders = new StringContent("grant_type=authorization_code" +
												  "&client_id=" + Config.ClientId +
												  "&redirect_uri=" + Config.OAuthSignInCallBackUrl +
												  "&code=" + code, Encoding.UTF8, "application/x-www-form-urlencoded");
			// A new HttpClient on the Android handler is created and disposed for each call.
			using (var httpClient = new HttpClient(new AndroidClientHandler()))
			{
				try
				{
					var response = await httpClient.PostAsync(tokenUrl, tokenHeaders);
					// Any non-success reply ends as GeneralError without its body being read.
					if (!response.IsSuccessStatusCode)
					{
						return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.GeneralError);
					}
					var responseContent = await response.Content.ReadAsStringAsync();
					var jsonObj = JObject.Parse(responseContent);

					// Fields missing from the JSON become null and a missing expires_in becomes 0,
					// yet the status is still Success.
					return new AwsAuthenticationResponse(jsonObj["access_token"]?.ToObject<string>(),
						jsonObj["id_token"]?.ToObject<string>(),
						jsonObj["refresh_token"]?.ToObject<string>(),
						jsonObj["token_type"]?.ToObject<string>(),
						jsonObj["expires_in"]?.ToObject<long>() ?? 0,
						AwsAuthenticaitonStatus.Success);
				}
				catch (Exception ex)
				{
					TrackHandledException(ex);
					Logger.Debug(ex.Message);
					return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.GeneralError);
				}
			}
		}

		/// <summary>
		/// Registers under the username that EmailToUsername derives, and keeps the email itself as
		/// an attribute. The name is always sent; phone_number is sent only when non-empty.
		/// </summary>
		public override async Task<AwsAuthenticationResponse> SignUpAsync(string fullName, string email, string phoneNumber, string password)
		{
			try
			{
				var signUpRequest = new SignUpRequest
				{
					ClientId = Config.ClientId,
					Username = EmailToUsername(email),
					Password = password,
				};

				var emailAttr = new AttributeType
				{
					Name = "email",
					Value = email
				};

				var nameAttr = new AttributeType
				{
					Name = "name",
					Value = fullName
				};

				signUpRequest.UserAttributes.Add(emailAttr);
				signUpRequest.UserAttributes.Add(nameAttr);

				if (!String.IsNullOrEmpty(phoneNumber))
				{
					var phoneAttr = new AttributeType
					{
						Name = "phone_number",
						Value = phoneNumber
					};

					signUpRequest.UserAttributes.Add(phoneAttr);
				}

				// Success means the account was created; it still has to be confirmed through
				// ConfirmSignUpAsync with the code Cognito issues.
				await CognitoIdentityProviderClient.SignUpAsync(signUpRequest).ConfigureAwait(false);
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.Success);
			}
			catch (UsernameExistsException e)
			{
				Logger.Debug(e.Message);
				// Only an existing username maps to UserAlreadyExists; every other failure is
				// tracked and becomes SignUpError.
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.UserAlreadyExists);
			}
			catch (Exception e)
			{
				TrackHandledException(e);
				Logger.Debug(e.Message);
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.SignUpError);
			}
		}

		/// <summary>
		/// Completes sign-up with the confirmation code; any failure, including a wrong code, maps
		/// to SignUpError.
		/// </summary>
		public override async Task<AwsAuthenticationResponse> ConfirmSignUpAsync(string email, string confirmationCode)
		{
			CognitoUser cognitoUser = GetCognitoUser(email);

			try
			{
				await cognitoUser.ConfirmSignUpAsync(confirmationCode, false);

				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.Success);
			}
			catch (Exception e)
			{
				TrackHandledException(e);
				Logger.Debug(e.Message);
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.SignUpError);
			}
		}

		/// <summary>
		/// First step of a reset: ConfirmForgotPasswordAsync then applies the code with the new
		/// password. Both methods map every failure to ResetPasswordError.
		/// </summary>
		public override async Task<AwsAuthenticationResponse> ForgotPasswordAsync(string email)
		{
			CognitoUser cognitoUser = GetCognitoUser(email);

			try
			{
				// Send confirmation code to email
				await cognitoUser.ForgotPasswordAsync();

				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.Success);
			}
			catch (Exception e)
			{
				TrackHandledException(e);
				Logger.Debug(e.Message);
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.ResetPasswordError);
			}
		}

		public override async Task<AwsAuthenticationResponse> ConfirmForgotPasswordAsync(string email, string confirmationCode, string newPassword)
		{
			CognitoUser cognitoUser = GetCognitoUser(email);

			try
			{
				await cognitoUser.ConfirmForgotPasswordAsync(confirmationCode, newPassword);

				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.Success);
			}
			catch (Exception e)
			{
				TrackHandledException(e);
				Logger.Debug(e.Message);
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.ResetPasswordError);
			}
		}

		//This should process the users new password and update it in cognito
		public override async Task<AwsAuthenticationResponse> ChangePassword(IAwsAuthenticationSession currentSession, string oldPassword, string newPassword)
		{
			// No email is needed: the user is identified by the session tokens attached on the
			// next line, which the password change relies on.
			CognitoUser cognitoUser = GetCognitoUser(string.Empty);
			cognitoUser.SessionTokens = new CognitoUserSession(currentSession.IdToken, currentSession.AccessToken, currentSession.RefreshToken, currentSession.IssuedTime, currentSession.ExpirationTime);

			try
			{
				await cognitoUser.ChangePasswordAsync(oldPassword, newPassword);
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.Success);
			}
			catch (NotAuthorizedException e)
			{
				Logger.Debug(e.Message);
				// NotAuthorized is reported as OldPasswordDoesntMatch; any other failure becomes
				// ChangePasswordError.
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.OldPasswordDoesntMatch);
			}
			catch (Exception e)
			{
				TrackHandledException(e);
				Logger.Debug(e.Message);
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.ChangePasswordError);
			}
		}

		public override async Task<AwsAuthenticationResponse> RefreshSession(IAwsAuthenticationSession currentSession)
		{
			CognitoUser cognitoUser = GetCognitoUser(string.Empty);
			// Unlike the other session-based methods, the expiration given here is one hour after
			// now rather than the session's stored value.
			cognitoUser.SessionTokens = new CognitoUserSession(currentSession.IdToken, currentSession.AccessToken, currentSession.RefreshToken, currentSession.IssuedTime, DateTime.Now.AddHours(1));

			try
			{
				// Refresh-token auth returns new access and id tokens; the response below keeps
				// the caller's own refresh token.
				var authFlowResponse = await cognitoUser.StartWithRefreshTokenAuthAsync(new InitiateRefreshTokenAuthRequest
				{
					AuthFlowType = AuthFlowType.REFRESH_TOKEN_AUTH,
				});

				if (authFlowResponse.AuthenticationResult != null)
				{
					var authenticationResult = authFlowResponse.AuthenticationResult;
					return new AwsAuthenticationResponse(
						authenticationResult.AccessToken,
						authenticationResult.IdToken,
						currentSession.RefreshToken,
						authenticationResult.TokenType,
						authenticationResult.ExpiresIn,
						AwsAuthenticaitonStatus.Success);
				}
				else
				{
					// Thrown inside the try, so it reaches the generic catch and yields
					// RefreshSessionError.
					throw new Exception("RefreshTokenAuthRequest result equals null");
				}
			}
			catch (NotAuthorizedException e)
			{
				Logger.Debug(e.Message);
				TrackHandledException(e);
				// NotAuthorized maps to InvalidSession; here it is also tracked, unlike in
				// SignInAsync and ChangePassword.
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.InvalidSession);
			}
			catch (Exception e)
			{
				Logger.Debug(e.Message);
				TrackHandledException(e);
				return new AwsAuthenticationResponse(AwsAuthenticaitonStatus.RefreshSessionError);
			}
		}

		public override async Task ResendConfirmationCode(string email)
		{
			CognitoUser cognitoUser = GetCognitoUser(email);

			try
			{
				// Failures are tracked and logged but not rethrown, so the caller gets no sign of
				// whether a code was sent.
				await cognitoUser.ResendConfirmationCodeAsync();
			}
			catch (Exception e)
			{
				TrackHandledException(e);
				Logger.Debug(e.Message);
			}
		}

		/// <summary>
		/// Turns a user-pool session into identity-pool AWS credentials for Config.IdentityPoolId
		/// in Config.Region; exceptions are not caught here.
		/// </summary>
		public CognitoAWSCredentials GetCognitoAwsCredentials(IAwsAuthenticationSession currentSession)
		{
			CognitoUser cognitoUser = GetCognitoUser(string.Empty);
			cognitoUser.SessionTokens = new CognitoUserSession(currentSession.IdToken, currentSession.AccessToken, currentSession.RefreshToken, currentSession.IssuedTime, currentSession.ExpirationTime);

			return cognitoUser.GetCognitoAWSCredentials(Config.IdentityPoolId, RegionEndpoint.GetBySystemName(Config.Region));
		}

		/// <summary>
		/// Builds a new CognitoUser for each call, with the email as user id and
		/// EmailToUsername(email) as username; the session-based methods pass an empty string.
		/// </summary>
		private CognitoUser GetCognitoUser(string email)
		{
			// Read once, so the user and its pool share the same client even if the region changes
			// between reads.
			var provider = CognitoIdentityProviderClient;
			return new CognitoUser(email, Config.ClientId, GetCognitoUserPool(provider), provider, null, null, EmailToUsername(email));
		}

		private CognitoUserPool GetCognitoUserPool(AmazonCognitoIdentityProviderClient client)
		{
			return new CognitoUserPool(Config.UserPoolId, Config.ClientId, client);
		}

		/// <summary>
		/// Routes the SDK's HTTP traffic through AndroidClientHandler, the native Android network
		/// stack, giving a new HttpClient each time the SDK asks.
		/// </summary>
		private class AndroidClientFactory : Amazon.Runtime.IHttpClientFactory
		{
			public HttpClient CreateHttpClient(IClientConfig clientConfig)
			{
				return new HttpClient(new AndroidClientHandler());
			}
		}
	}
}
