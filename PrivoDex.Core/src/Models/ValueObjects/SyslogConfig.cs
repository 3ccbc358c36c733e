/*
 * Internal settable holder for the syslog settings exposed through ISyslogConfig: app name, host,
 * port and log level.
 */
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.Models.ValueObjects
{
    internal class SyslogConfig : ISyslogConfig
    {
        public string AppName { get; set; }
        public string HostName { get; set; }
        public int Port { get; set; }
        public string LogLevel { get; set; }
    }
}
