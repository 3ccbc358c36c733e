using System.Runtime.CompilerServices;

namespace PrivoDex.Core.Utilities
{
    public static class AppFileInfo
    {
        // The source file of the caller, filled in by the compiler; used to name loggers.
        public static string SourceCodeFileName([CallerFilePath] string callerFilePath = "")
        {
            return callerFilePath;
        }
    }
}
