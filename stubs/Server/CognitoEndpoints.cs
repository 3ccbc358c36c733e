// Stand-in for the app's user pool (Cognito identity provider): the operations the app's user-pool
// client stand-in posts to /cognito/<Operation> (or to /cognito with an X-Amz-Target header), kept
// in the same user list as the API. Tokens are random opaque strings held here; errors are
// {"__type": "<Name>Exception", "message": ...} with status 400. Confirmation codes are 6 digits,
// mailed to the user (State.Mailed).
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace PrivoDex.Server
{
    public static class CognitoEndpoints
    {
        private const int TokenLifetimeSeconds = 3600;

        private static readonly JsonSerializerOptions Pascal = new() { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

        public static void Map(WebApplication app, State s)
        {
            app.MapPost("/cognito/{operation}", (HttpContext ctx, string operation) => Handle(ctx, s, operation));
            app.MapPost("/cognito", (Func<HttpContext, Task<IResult>>)(ctx => Handle(ctx, s, ctx.Request.Headers["X-Amz-Target"].FirstOrDefault()?.Split('.').Last())));
        }

        private static async Task<IResult> Handle(HttpContext ctx, State s, string operation)
        {
            JsonObject body;
            try
            {
                body = JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync(), new JsonNodeOptions { PropertyNameCaseInsensitive = true }) as JsonObject ?? new JsonObject();
            }
            catch (Exception)
            {
                return Error("InvalidParameterException", "The request body is not JSON.");
            }

            lock (s)
            {
                var clientId = (string)body["ClientId"];
                // Every operation names the app's client, except the password change, which the access token authorises.
                if (clientId == null && operation != "ChangePassword") return Error("InvalidParameterException", "A client id is required.");
                if (clientId != null && clientId != s.Seed.ClientId) return Error("ResourceNotFoundException", "User pool client does not exist.");
                var user = s.FindUser((string)body["Username"] ?? "");
                switch (operation)
                {
                    case "SignUp": return SignUp(s, body, user);
                    case "ConfirmSignUp":
                        if (user == null) return Error("UserNotFoundException", "Username/client id combination not found.");
                        if (user.Confirmed) return Error("NotAuthorizedException", "User cannot be confirmed. Current status is CONFIRMED");
                        if (!CheckCode(s, user, (string)body["ConfirmationCode"])) return Error("CodeMismatchException", "Invalid verification code provided, please try again.");
                        user.Confirmed = true;
                        return Results.Json(new { }, Pascal);
                    case "ResendConfirmationCode":
                        if (user == null) return Error("UserNotFoundException", "Username/client id combination not found.");
                        if (user.Confirmed) return Error("InvalidParameterException", "User is already confirmed.");
                        return Delivery(s, user);
                    case "ForgotPassword":
                        if (user == null) return Error("UserNotFoundException", "Username/client id combination not found.");
                        return Delivery(s, user);
                    case "ConfirmForgotPassword":
                        if (user == null) return Error("UserNotFoundException", "Username/client id combination not found.");
                        if (!CheckCode(s, user, (string)body["ConfirmationCode"])) return Error("CodeMismatchException", "Invalid verification code provided, please try again.");
                        if (!ValidPassword((string)body["Password"])) return InvalidPassword();
                        user.Password = (string)body["Password"];
                        user.PasswordResetRequired = false;
                        user.Confirmed = true;
                        return Results.Json(new { }, Pascal);
                    case "ChangePassword":
                        var me = s.UserForToken("Bearer " + (string)body["AccessToken"]);
                        if (me == null) return Error("NotAuthorizedException", "Invalid Access Token");
                        if (me.Password != (string)body["PreviousPassword"]) return Error("NotAuthorizedException", "Incorrect username or password.");
                        if (!ValidPassword((string)body["ProposedPassword"])) return InvalidPassword();
                        me.Password = (string)body["ProposedPassword"];
                        return Results.Json(new { }, Pascal);
                    case "InitiateAuth": return InitiateAuth(s, body);
                    default: return Error("InvalidActionException", $"Unknown operation '{operation}'.", 400);
                }
            }
        }

        private static IResult SignUp(State s, JsonObject body, UserRec existing)
        {
            if (existing?.Confirmed == true) return Error("UsernameExistsException", "User already exists");
            if (!ValidPassword((string)body["Password"])) return InvalidPassword();
            string Attribute(string name) => (body["UserAttributes"] as JsonArray ?? new JsonArray())
                .FirstOrDefault(a => (string)a?["Name"] == name)?["Value"]?.ToString();
            var email = Attribute("email");
            if (string.IsNullOrWhiteSpace(email) || !string.Equals("Cognito_" + email.Replace("@", "-"), (string)body["Username"], StringComparison.OrdinalIgnoreCase))
                return Error("InvalidParameterException", "The email attribute must match the username.");
            var user = existing ?? new UserRec { Id = Guid.NewGuid() };
            user.Email = email;
            user.Name = Attribute("name") ?? email;
            user.Phone = Attribute("phone_number");
            user.Password = (string)body["Password"];
            s.Users[user.Id] = user;
            s.MailCode(email);
            return Results.Json(new
            {
                UserConfirmed = false, UserSub = user.Id,
                CodeDeliveryDetails = new { Destination = Mask(email), DeliveryMedium = "EMAIL", AttributeName = "email" },
            }, Pascal);
        }

        private static IResult InitiateAuth(State s, JsonObject body)
        {
            var flow = (string)body["AuthFlow"];
            var parameters = body["AuthParameters"] as JsonObject ?? new JsonObject();
            UserRec user;
            if (flow == "REFRESH_TOKEN_AUTH" || flow == "REFRESH_TOKEN")
            {
                var refresh = (string)parameters["REFRESH_TOKEN"] ?? "";
                if (!s.RefreshTokens.TryGetValue(refresh, out var userId) || s.Users[userId].Deleted) return Error("NotAuthorizedException", "Invalid Refresh Token");
                return Tokens(s, s.Users[userId], null);
            }

            // In Cognito, USER_SRP_AUTH sends SRP_A instead of a password and answers with a
            // PASSWORD_VERIFIER challenge. Here it is handled exactly like USER_PASSWORD_AUTH: it
            // checks PASSWORD and returns tokens at once.
            if (flow != "USER_PASSWORD_AUTH" && flow != "USER_SRP_AUTH") return Error("InvalidParameterException", $"Unsupported auth flow '{flow}'.");
            user = s.FindUser((string)parameters["USERNAME"] ?? "");
            if (user == null) return Error("UserNotFoundException", "User does not exist.");
            if (user.Password != (string)parameters["PASSWORD"]) return Error("NotAuthorizedException", "Incorrect username or password.");
            if (user.PasswordResetRequired) return Error("PasswordResetRequiredException", "Password reset required for the user");
            if (!user.Confirmed) return Error("UserNotConfirmedException", "User is not confirmed.");
            var refreshToken = State.NewToken();
            s.RefreshTokens[refreshToken] = user.Id;
            return Tokens(s, user, refreshToken);
        }

        private static IResult Tokens(State s, UserRec user, string refreshToken)
        {
            // Cognito issues signed JWTs. Here every token is a random hex string with no claims.
            // An access token counts only because it is entered in s.AccessTokens, and the id
            // token is recorded nowhere.
            var access = State.NewToken();
            s.AccessTokens[access] = new TokenRec(user.Id, DateTime.UtcNow.AddSeconds(TokenLifetimeSeconds));
            return Results.Json(new
            {
                ChallengeParameters = new { },
                AuthenticationResult = new
                {
                    AccessToken = access, IdToken = State.NewToken(), RefreshToken = refreshToken,
                    TokenType = "Bearer", ExpiresIn = TokenLifetimeSeconds,
                },
            }, Pascal);
        }

        private static IResult Delivery(State s, UserRec user)
        {
            s.MailCode(user.Email);
            return Results.Json(new { CodeDeliveryDetails = new { Destination = Mask(user.Email), DeliveryMedium = "EMAIL", AttributeName = "email" } }, Pascal);
        }

        private static bool CheckCode(State s, UserRec user, string code)
        {
            // Cognito codes expire. A code here stays valid until it is used once or replaced by
            // the next MailCode to the same address.
            if (code == null || !s.Codes.TryGetValue(user.Email, out var expected) || expected != code) return false;
            s.Codes.Remove(user.Email);
            return true;
        }

        /// <summary>
        /// Cognito applies the pool's policy, which by default also asks for upper case, lower
        /// case, a digit and a symbol. This stub checks only for at least 8 characters and no
        /// whitespace.
        /// </summary>
        private static bool ValidPassword(string password) => password != null && password.Length >= 8 && !password.Any(char.IsWhiteSpace);

        private static IResult InvalidPassword() =>
            Error("InvalidPasswordException", "Password did not conform with policy: Password not long enough or contains spaces");

        private static string Mask(string email) => email[0] + "***" + email.Substring(Math.Max(email.IndexOf('@'), 1));

        private static IResult Error(string type, string message, int status = 400) =>
            Results.Json(new JsonObject { ["__type"] = type, ["message"] = message }, statusCode: status, contentType: "application/x-amz-json-1.1");
    }
}
