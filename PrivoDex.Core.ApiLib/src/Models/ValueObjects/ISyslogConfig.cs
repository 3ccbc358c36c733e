/*
 * Syslog target host and port, app name, and log level given as text.
 */
namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public interface ISyslogConfig
    {
        string AppName { get; }

        string HostName { get; }

        int Port { get; }

        string LogLevel { get; }
    }
}
