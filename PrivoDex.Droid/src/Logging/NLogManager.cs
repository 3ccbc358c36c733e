/*
 * Configures NLog to send log records to a syslog server and hands out loggers wrapped in
 * NLogLogger. Init must run before Current is used. The constructor reads host, port, app name and
 * level from the static config and installs the resulting configuration globally.
 */
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Utilities;

using NLog;
using NLog.Config;
using NLog.Targets;
using ILogger = PrivoDex.Core.ApiLib.Logging.ILogger;

namespace PrivoDex.Droid.Logging
{
    public class NLogManager : LogManagerBase, ILogManager
    {
        public static ILogManager Current { get; private set; }

        /// <summary>
        /// Read anew from AppConfigManager on every access.
        /// </summary>
        private ISyslogConfig Config => AppConfigManager.Current.StaticConfig.Syslog;

        public static void Init()
        {
            Current = new NLogManager();
        }

        protected override ILogger GetLogger(string filename)
        {
            return new NLogLogger(LogManager.GetLogger(filename));
        }

        private NLogManager() : base()
        {
            var config = new LoggingConfiguration();

            var host = Config.HostName;
            var port = Config.Port;
            var appName = Config.AppName;
            // If any syslog setting is missing or the port is not positive, the configuration
            // stays empty and records reach no target.
            if (host != null && port > 0 && appName != null)
            {
                var loglevel = GetLogLevel(Config.LogLevel);
                // The app name gets a ".Droid" suffix before it is sent to the syslog target.
                var target = new SimpleSyslogTarget(host, port, appName + ".Droid");
                config.AddTarget("syslog", target);
                // The "*" pattern applies to all loggers, passing records at the configured level
                // and above.
                var rule = new LoggingRule("*", loglevel, target);
                config.LoggingRules.Add(rule);
            }
                         
            LogManager.Configuration = config;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Null, "Info" or any other unknown text yields
        /// Fatal, the most restrictive level.
        /// </summary>
        private static LogLevel GetLogLevel(string logLevel)
        {
            switch (logLevel)
            {
                case "trace": return LogLevel.Trace;
                case "debug": return LogLevel.Debug;
                case "info": return LogLevel.Info;
                case "warn": return LogLevel.Warn;
                case "error": return LogLevel.Error;
                case "fatal": return LogLevel.Fatal;
                default: return LogLevel.Fatal;
            }
        }
    }
}
