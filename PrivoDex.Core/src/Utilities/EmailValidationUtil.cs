/*
 * Checks a string against an e-mail pattern without case sensitivity. Null, empty input or a match
 * that runs past the timeout all count as invalid.
 */
using System.Text.RegularExpressions;

namespace PrivoDex.Core.Utilities
{
    public static class EmailValidationUtil
    {
        /// <summary>
        /// The time limit makes hard input return false instead of keeping the caller waiting.
        /// </summary>
        private const int RegexTimeoutMilliseconds = 250;

        //email validation regex from https://emailregex.com/
        private const string EmailValidationRegex =
            "^(([^<>()[\\]\\.,;:\\s@\"]+(\\.[^<>()\\[\\]\\.,;:\\s@\"]+)*)|(\".+\"))@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\])|(([a-zA-Z\\-0-9]+\\.)+[a-zA-Z]{2,}))$";

        public static bool CheckIsEmailValid(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return false;
            }

            try
            {
                return Regex.IsMatch(email, EmailValidationRegex, RegexOptions.IgnoreCase, System.TimeSpan.FromMilliseconds(RegexTimeoutMilliseconds));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
    }
}
