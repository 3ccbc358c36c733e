// Stand-in for MvvmCross.Logging (IMvxLog, IMvxLogProvider and the Trace/Debug/Info/Warn/Error
// extensions); the default provider writes to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace MvvmCross.Logging
{
    public enum MvxLogLevel { Trace, Debug, Info, Warn, Error, Fatal }

    public interface IMvxLog
    {
        bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
        bool IsLogLevelEnabled(MvxLogLevel logLevel);
    }

    public interface IMvxLogProvider
    {
        IMvxLog GetLogFor(string name);
    }

    public class MvxTraceLogProvider : IMvxLogProvider
    {
        public MvxLogLevel MinimumLevel { get; set; } = MvxLogLevel.Info;

        public IMvxLog GetLogFor(string name) => new TraceLog(this, name);

        sealed class TraceLog : IMvxLog
        {
            readonly MvxTraceLogProvider _owner;
            readonly string _name;
            public TraceLog(MvxTraceLogProvider owner, string name) { _owner = owner; _name = name; }

            public bool IsLogLevelEnabled(MvxLogLevel logLevel) => logLevel >= _owner.MinimumLevel;

            public bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
            {
                if (messageFunc == null) return IsLogLevelEnabled(logLevel);
                if (!IsLogLevelEnabled(logLevel)) return false;
                var message = messageFunc();
                // Placeholders are filled by string.Format alone, so a named one such as {Id}
                // throws FormatException here, while MvvmCross's log formatting also accepts named
                // placeholders.
                if (formatParameters != null && formatParameters.Length > 0) message = string.Format(message, formatParameters);
                Trace.WriteLine($"[{logLevel}] {_name}: {message}{(exception != null ? Environment.NewLine + exception : string.Empty)}");
                return true;
            }
        }
    }

    public static class MvxLogExtensions
    {
        public static void Warn(this IMvxLog log, string message, params object[] args) => log.Log(MvxLogLevel.Warn, () => message, null, args);
        public static void Error(this IMvxLog log, Exception exception, string message, params object[] args) => log.Log(MvxLogLevel.Error, () => message, exception, args);
    }

    /// <summary>Gives framework code a log: the registered provider's, else a Trace one.</summary>
    public static class MvxLogHost
    {
        static readonly MvxTraceLogProvider Fallback = new MvxTraceLogProvider();

        public static IMvxLog GetLog(string name)
        {
            var provider = Mvx.IoCProvider.TryResolve<IMvxLogProvider>(out var registered) ? registered : Fallback;
            return provider.GetLogFor(name);
        }

        public static IMvxLog Default => GetLog("Mvx");
    }
}
