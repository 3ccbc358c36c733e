/*
 * Logging contract with six levels from Trace to Fatal; each level takes a message text and
 * optional arguments.
 */
namespace PrivoDex.Core.ApiLib.Logging
{
    public interface ILogger
    {
        void Trace(string text, params object[] args);
        void Debug(string text, params object[] args);
        void Info(string text, params object[] args);
        void Warn(string text, params object[] args);
        void Error(string text, params object[] args);
        void Fatal(string text, params object[] args);
    }
}
