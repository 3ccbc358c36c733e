/*
 * Decides whether a password is acceptable: it must be at least PasswordMinLength characters long
 * and contain no whitespace. No other rule is checked, such as a required digit or letter case.
 */
using System;
using System.Text.RegularExpressions;

namespace PrivoDex.Core.Utilities
{
    public static class PasswordValidationUtil
    {
        private const int RegexTimeoutMilliseconds = 250;
        private const int PasswordMinLength = 8;
        /// <summary>
        /// With a minimum length of 8, the pattern becomes ^[\S]{8,}$. For example, "abcdefgh"
        /// passes, "abc defgh" fails because of the space, and "abcdefg" fails because it has only
        /// 7 characters.
        /// </summary>
        private static readonly string PasswordValidationRegex = @"^[\S]{" + PasswordMinLength + ",}$";

        public static bool CheckIsPasswordValid(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return false;
            }

            try
            {
                return Regex.IsMatch(
                    password, 
                    PasswordValidationRegex, 
                    RegexOptions.None, 
                    TimeSpan.FromMilliseconds(RegexTimeoutMilliseconds));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }

        /// <summary>
        /// The two strings are compared first, so a mismatch returns false without running the
        /// regex. Two nulls are equal but still fail, because CheckIsPasswordValid rejects null.
        /// </summary>
        public static bool CheckIsPasswordValidAndMatch(string password, string confirmPassword)
        {
            return (password == confirmPassword) && CheckIsPasswordValid(password);
        }
    }
}
