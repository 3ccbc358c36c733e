/*
 * Stores a sign-in session as six separate string entries in platform secure storage and reads
 * them back into a session object. Times are written with the round-trip "O" format and parsed
 * with that exact format. DeleteSession removes every key that SetSession writes, so the three
 * methods must be kept to the same key names.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using PrivoDex.Core.Services;
using Xamarin.Essentials;

namespace PrivoDex.Core.Utilities
{
    public static class AwsSessionSecureStorageHelper
    {
        /// <summary>
        /// "O" keeps fractional seconds and the DateTime kind, so ParseExact with the same format
        /// reads the value back unchanged.
        /// </summary>
        private const string DateFormart = "O";

        /// <summary>
        /// The entries are written one after another, so if a later write throws, the earlier keys
        /// stay stored.
        /// </summary>
        public static async Task SetSession(IAwsAuthenticationSession session)
        {
            await SecureStorage.SetAsync("AccessToken", session.AccessToken);
            await SecureStorage.SetAsync("IdToken", session.IdToken);
            await SecureStorage.SetAsync("RefreshToken", session.RefreshToken);
            await SecureStorage.SetAsync("TokenType", session.TokenType);
            await SecureStorage.SetAsync("IssuedTime", session.IssuedTime.ToString(DateFormart));
            await SecureStorage.SetAsync("ExpirationTime", session.ExpirationTime.ToString(DateFormart));
        }

        /// <summary>
        /// Always returns a session object, never null; missing times come back as
        /// DateTime.MinValue, so callers must check the values and not null.
        /// </summary>
        public static async Task<IAwsAuthenticationSession> GetSession()
        {
            var accessToken = await SecureStorage.GetAsync("AccessToken");
            var idToken = await SecureStorage.GetAsync("IdToken");
            var refreshToken = await SecureStorage.GetAsync("RefreshToken");
            var tokenType = await SecureStorage.GetAsync("TokenType");
            var issuedTimeString = await SecureStorage.GetAsync("IssuedTime");
            var issuedTime = StringToDateTime(issuedTimeString);
            var expirationTimeString = await SecureStorage.GetAsync("ExpirationTime");

            return new AwsAuthenticationSession(accessToken, idToken, refreshToken, tokenType, issuedTime, StringToDateTime(expirationTimeString));
        }

        public static void DeleteSession()
        {
            SecureStorage.Remove("AccessToken");
            SecureStorage.Remove("IdToken");
            SecureStorage.Remove("RefreshToken");
            SecureStorage.Remove("TokenType");
            SecureStorage.Remove("IssuedTime");
            SecureStorage.Remove("ExpirationTime");
        }

        /// <summary>
        /// ParseExact throws on null or on text that does not match the format, and both cases
        /// become DateTime.MinValue.
        /// </summary>
        private static DateTime StringToDateTime(string dateTime)
        {
            try
            {
                return DateTime.ParseExact(dateTime, DateFormart, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }
    }
}
