/*
 * Turns a caller's file path into a short logger name and passes it to the subclass's GetLogger,
 * so each subclass only decides how a logger is built for that name.
 */
using System.Linq;

namespace PrivoDex.Core.ApiLib.Logging
{
    public abstract class LogManagerBase
    {
        /// <summary>
        ///     Gets a logger of given name.
        /// </summary>
        /// <returns>A logger of the given name.</returns>
        protected abstract ILogger GetLogger(string filename);

        public virtual ILogger GetLog(string callerFilePath = "")
        {
            var resultPath = callerFilePath;

            string fileName;
            // With a separator present, the last path segment is cut at its first dot, so
            // "src/Logging/Foo.Bar.cs" gives "Foo"; without one, the last dot piece is kept, so
            // "A.B.C" gives "C" and "" gives "".
            if (resultPath.Contains("\\") || resultPath.Contains("/"))
            {
                fileName = resultPath
                    .Split(new[] { '\\', '/' })
                    .Last()
                    .Split('.')
                    .First();
            }
            else
            {
                fileName = resultPath
                    .Split('.')
                    .Last();
            }

            return GetLogger(fileName);
        }
    }
}
