/*
 * Hands out loggers; when the argument is omitted, CallerFilePath fills in the calling source
 * file.
 */
using System.Runtime.CompilerServices;

namespace PrivoDex.Core.ApiLib.Logging
{
    public interface ILogManager
    {
        ILogger GetLog([CallerFilePath] string callerFilePath = "");
    }
}
