/*
 * Declares a static Init method whose body is empty, so calling it does nothing.
 */
using PrivoDex.Core;

namespace PrivoDex.Droid
{
    public static class CoreLib
    {
        public static void Init()
        {
        }
    }
}
