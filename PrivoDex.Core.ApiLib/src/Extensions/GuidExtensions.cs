/*
 * Reports true only for Guid.Empty, since a Guid value can never itself be null.
 */
using System;

namespace PrivoDex.Core.ApiLib.Extensions
{
    public static class GuidExtensions
    {
        public static bool IsNullOrEmpty(this Guid guid)
        {
            if (guid.Equals(Guid.Empty))
            {
                return true;
            }
            return false;
        }
    }
}
