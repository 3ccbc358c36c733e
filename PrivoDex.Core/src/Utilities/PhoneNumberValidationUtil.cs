/*
 * Accepts phone numbers made of at least four characters, each of which is a digit, '.', '-', ',',
 * '(', ')' or whitespace.
 */
using System.Text.RegularExpressions;

namespace PrivoDex.Core.Utilities
{
    public static class PhoneNumberValidationUtil
    {
        private const int RegexTimeoutMilliseconds = 250;
        /// <summary>
        /// For example, "(555) 123-4567" passes, "123" fails because it has only three characters,
        /// and "+44 20" fails because '+' is not in the allowed set.
        /// </summary>
        private const string PhoneNumberValidationRegex = @"^[\d.\-,(,),\s]{4,}$";

        public static bool CheckIsPhoneNumberValid(string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return false;
            }

            try
            {
                return Regex.IsMatch(
                    phoneNumber,
                    PhoneNumberValidationRegex,
                    RegexOptions.IgnoreCase,
                    System.TimeSpan.FromMilliseconds(RegexTimeoutMilliseconds));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
    }
}
