// Stand-in for the Amazon Cognito user-pool client (AWSSDK.CognitoIdentityProvider): each call is sent
// as JSON to <ServiceURL><Operation> (by default DefaultServiceURL: the server stand-in's /cognito/, set by whoever starts it);
// an error reply {"__type": "...Exception", "message": "..."} or its HTTP status becomes the SDK's
// exception. Only the calls the app makes are here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Runtime;

namespace Amazon.Runtime
{
    /// <summary>Creates the HttpClient a service client sends with (the served AWSSDK.Core 4.x has only
    /// an abstract class for this).</summary>
    public interface IHttpClientFactory
    {
        HttpClient CreateHttpClient(IClientConfig clientConfig);
    }
}

namespace Amazon.CognitoIdentityProvider
{
    public class AmazonCognitoIdentityProviderConfig
    {
        /// <summary>Where clients send their calls unless ServiceURL is set: the phone and the tests point it at
        /// the server stand-in they start.</summary>
        public static string DefaultServiceURL { get; set; }

        public string ServiceURL { get; set; } = DefaultServiceURL;

        public RegionEndpoint RegionEndpoint { get; set; }

        public IHttpClientFactory HttpClientFactory { get; set; }
    }

    public sealed class AuthFlowType : ConstantClass
    {
        public static readonly AuthFlowType REFRESH_TOKEN_AUTH = new AuthFlowType("REFRESH_TOKEN_AUTH");
        public static readonly AuthFlowType USER_PASSWORD_AUTH = new AuthFlowType("USER_PASSWORD_AUTH");

        public AuthFlowType(string value) : base(value)
        {
        }
    }

    public class AmazonCognitoIdentityProviderException : AmazonServiceException
    {
        public AmazonCognitoIdentityProviderException(string message, string errorCode = null,
            HttpStatusCode statusCode = HttpStatusCode.BadRequest)
            : base(message, ErrorType.Sender, errorCode, null, statusCode)
        {
        }
    }

    public class AmazonCognitoIdentityProviderClient : IDisposable
    {
        private static readonly HttpClient SharedHttpClient = new HttpClient();

        /// <summary>
        /// Credentials are stored but no request is signed with them, while the SDK client signs
        /// each call.
        /// </summary>
        public AmazonCognitoIdentityProviderClient(AWSCredentials credentials, AmazonCognitoIdentityProviderConfig config)
        {
            Credentials = credentials;
            Config = config ?? new AmazonCognitoIdentityProviderConfig();
        }

        public AWSCredentials Credentials { get; }

        public AmazonCognitoIdentityProviderConfig Config { get; }

        public async Task<SignUpResponse> SignUpAsync(SignUpRequest request, CancellationToken cancellationToken = default)
        {
            // Only these four fields are sent, while the SDK's request also carries fields such as
            // a secret hash and client metadata, which this stub has no place for.
            var reply = await InvokeAsync("SignUp", new
            {
                request.ClientId,
                request.Username,
                request.Password,
                UserAttributes = request.UserAttributes.Select(a => new { a.Name, a.Value }),
            }, cancellationToken).ConfigureAwait(false);

            return new SignUpResponse
            {
                UserConfirmed = (bool?)reply["UserConfirmed"] ?? false,
                UserSub = (string)reply["UserSub"],
                HttpStatusCode = HttpStatusCode.OK,
            };
        }

        /// <summary>Sends one operation and returns the reply's JSON object; error replies throw.</summary>
        public async Task<JsonObject> InvokeAsync(string operation, object body, CancellationToken cancellationToken = default)
        {
            // The factory gets null for its config argument, while the SDK hands it the client's
            // configuration.
            var factoryClient = Config.HttpClientFactory?.CreateHttpClient(null);
            try
            {
                var content = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
                var url = Config.ServiceURL.TrimEnd('/') + "/" + operation;
                using (var response = await (factoryClient ?? SharedHttpClient).PostAsync(url, content, cancellationToken).ConfigureAwait(false))
                {
                    var text = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                    JsonObject json = null;
                    try
                    {
                        json = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text) as JsonObject;
                    }
                    catch (JsonException)
                    {
                    }

                    if (response.IsSuccessStatusCode) return json ?? new JsonObject();
                    throw ToException((string)json?["__type"], (string)json?["message"] ?? (string)json?["Message"], response.StatusCode);
                }
            }
            finally
            {
                factoryClient?.Dispose();
            }
        }

        /// <summary>
        /// Empty: the shared HttpClient is never released here, while the SDK client frees its
        /// resources on dispose.
        /// </summary>
        public void Dispose()
        {
        }

        private static Exception ToException(string type, string message, HttpStatusCode status)
        {
            type = type?.Substring(type.LastIndexOf('#') + 1);
            message ??= $"{type ?? "Error"} ({(int)status})";
            switch (type)
            {
                case nameof(NotAuthorizedException): return new NotAuthorizedException(message);
                case nameof(UsernameExistsException): return new UsernameExistsException(message);
                case nameof(PasswordResetRequiredException): return new PasswordResetRequiredException(message);
                case nameof(UserNotFoundException): return new UserNotFoundException(message);
                case nameof(CodeMismatchException): return new CodeMismatchException(message);
                case nameof(UserNotConfirmedException): return new UserNotConfirmedException(message);
            }

            // The fallback to the HTTP status is this stub's own rule, while the SDK maps only the
            // error code and gives the base exception for any code it does not know.
            switch (status)
            {
                case HttpStatusCode.Unauthorized:
                case HttpStatusCode.Forbidden: return new NotAuthorizedException(message);
                case HttpStatusCode.NotFound: return new UserNotFoundException(message);
                case HttpStatusCode.Conflict: return new UsernameExistsException(message);
                default: return new AmazonCognitoIdentityProviderException(message, type, status);
            }
        }
    }
}

namespace Amazon.CognitoIdentityProvider.Model
{
    public class AttributeType
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    public class SignUpRequest : AmazonWebServiceRequest
    {
        public string ClientId { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public List<AttributeType> UserAttributes { get; set; } = new List<AttributeType>();
    }

    public class SignUpResponse : AmazonWebServiceResponse
    {
        public bool UserConfirmed { get; set; }

        public string UserSub { get; set; }
    }

    public class AuthenticationResultType
    {
        public string AccessToken { get; set; }

        public string IdToken { get; set; }

        public string RefreshToken { get; set; }

        public string TokenType { get; set; }

        public int ExpiresIn { get; set; }
    }

    public class NotAuthorizedException : AmazonCognitoIdentityProviderException
    {
        public NotAuthorizedException(string message) : base(message, nameof(NotAuthorizedException))
        {
        }
    }

    public class UsernameExistsException : AmazonCognitoIdentityProviderException
    {
        public UsernameExistsException(string message) : base(message, nameof(UsernameExistsException))
        {
        }
    }

    public class PasswordResetRequiredException : AmazonCognitoIdentityProviderException
    {
        public PasswordResetRequiredException(string message) : base(message, nameof(PasswordResetRequiredException))
        {
        }
    }

    public class UserNotFoundException : AmazonCognitoIdentityProviderException
    {
        public UserNotFoundException(string message) : base(message, nameof(UserNotFoundException))
        {
        }
    }

    public class CodeMismatchException : AmazonCognitoIdentityProviderException
    {
        public CodeMismatchException(string message) : base(message, nameof(CodeMismatchException))
        {
        }
    }

    public class UserNotConfirmedException : AmazonCognitoIdentityProviderException
    {
        public UserNotConfirmedException(string message) : base(message, nameof(UserNotConfirmedException))
        {
        }
    }
}
