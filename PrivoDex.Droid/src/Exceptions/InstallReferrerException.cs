/*
 * Exception carrying an integer error code; no message is passed to the base.
 */
using System;

namespace PrivoDex.Droid.Exceptions
{
    public class InstallReferrerException : Exception
    {
        public InstallReferrerException(int errorCode)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}
